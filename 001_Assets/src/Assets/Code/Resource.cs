/*
 * A serializable pair of a FreeResourceType and an integer amount.
 */
namespace Assets.Code
{
    [System.Serializable]
    public struct Resource
    {
        public FreeResourceType type;
        public int Amount;


    }
}
