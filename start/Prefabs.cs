public static class Prefabs { public static System.Collections.Generic.List<Building> Make() => new System.Collections.Generic.List<Building>(); }
