/*
 * Scene singleton that shakes a Cinemachine virtual camera by setting its Perlin noise amplitude
 * for a given time and then setting both gains back to zero.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

namespace BeatemUp
{
    public class ShakeCamera : MonoBehaviour
    {

        /// <summary>
        /// Set in Awake, so the last ShakeCamera to wake is the one returned, and Instance is null
        /// before any Awake.
        /// </summary>
        private static ShakeCamera _instance;
        public static ShakeCamera Instance
        {
            get
            {
                return _instance;
            }
        }

        public CinemachineVirtualCamera virtualCamera;


        /// <summary>
        /// The instance is assigned before the check, so it is set even when the missing camera
        /// makes Awake throw.
        /// </summary>
        private void Awake() {
            _instance = this;
            if (virtualCamera == null)
            {
                throw new System.Exception("Nie przypisano Kamery virtualnej");
            }       
        }
 

        /// <summary>
        /// Each call starts its own coroutine; whichever one ends first sets the noise to zero,
        /// ending any shake still running.
        /// </summary>
        public void Shake(float intensity, float time)
        {
            StartCoroutine(ShakeCoroutine(intensity, time));
        }


        private IEnumerator ShakeCoroutine(float intensity, float time)
        {
            // Expects the virtual camera to have a Basic Multi Channel Perlin noise stage; without
            // one, noise is null and the next line throws.
            CinemachineBasicMultiChannelPerlin noise = virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            noise.m_AmplitudeGain = intensity;
            noise.m_FrequencyGain = 1;

            yield return new WaitForSeconds(time);

            // Setting both gains to zero stops the shake fully.
            noise.m_AmplitudeGain = 0;
            noise.m_FrequencyGain = 0;
        }

    }
}
