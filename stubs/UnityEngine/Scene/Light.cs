// Stand-in for Unity's UnityEngine.Light (engine not available here): settings only, nothing is lit.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
        public float range { get; set; } = 10f;
    }
}
