// Stand-in for the ColorGrading namespace: the game only imports it.
namespace ColorGrading { internal static class Imported { } }
