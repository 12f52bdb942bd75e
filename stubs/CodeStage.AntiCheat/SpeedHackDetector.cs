// Replacement for Anti-Cheat Toolkit's speed-hack detector (CodeStage.AntiCheat.Detectors): a behaviour
// that calls back once when the game clock has run clearly ahead of the wall clock.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.Detectors
{
    public class SpeedHackDetector : MonoBehaviour
    {
        Action onDetection;
        float gameStart, wallStart;

        public static void StartDetection(Action callback)
        {
            var detector = new GameObject("Anti-Cheat Toolkit Detectors").AddComponent<SpeedHackDetector>();
            detector.onDetection = callback;
            detector.gameStart = Time.unscaledTime;
            detector.wallStart = Time.realtimeSinceStartup;
        }

        void Update()
        {
            float game = Time.unscaledTime - gameStart, wall = Time.realtimeSinceStartup - wallStart;
            if (game > wall * 1.2f + 1f)
            {
                onDetection();
                Destroy(gameObject);
            }
        }
    }
}
