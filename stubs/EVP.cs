// Replacement for the parts of the EVP vehicle physics package that CarHandler uses: the
// vehicle's top speeds and its engine audio source.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float maxSpeedForward = 27, maxSpeedReverse = 12;
    }

    public class VehicleAudio : MonoBehaviour
    {
        public EngineAudio engine = new EngineAudio();
    }

    public class EngineAudio
    {
        public AudioSource audioSource;
    }
}
