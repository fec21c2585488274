// Stand-in for UnityEngine's Mathf, Random (seedable) and LayerMask (with the project's layer table).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;
        public const float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => a < b ? a : b;
        public static int Min(int a, int b) => a < b ? a : b;
        public static float Max(float a, float b) => a > b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static float Max(params float[] v) { if (v.Length == 0) return 0; float m = v[0]; foreach (var f in v) if (f > m) m = f; return m; }
        public static float Round(float f) => (float)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0f ? 0f : v > 1f ? 1f : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        // The shortest turn from current to target, in degrees within -180..180.
        public static float DeltaAngle(float current, float target)
        {
            // At exactly -180 degrees this stub returns -180, unlike Unity, which wraps the
            // difference into 0..360 first and so returns 180.
            float d = (target - current) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        // A critically damped spring pulling the value to target, stepped exactly over Time.deltaTime: the
        // offset x from target and its rate v follow x'' = -2wx' - w*w*x with w = 2 / smoothTime, so
        // x(t) = (x0 + (v0 + w*x0)*t) * e^(-w*t). A step that would carry the value past target ends on it.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            // Unity approximates the exponential with a polynomial and also takes a maximum speed
            // and an optional time step, so its values differ slightly from this exact step and it
            // can cap the rate.
            float w = 2f / Max(smoothTime, 1e-4f), dt = Time.deltaTime;
            float offset = current - target, pull = currentVelocity + w * offset, decay = (float)Math.Exp(-w * dt);
            float next = (offset + pull * dt) * decay;
            currentVelocity = (currentVelocity - w * pull * dt) * decay;
            if (next * offset < 0f) { currentVelocity = 0f; return target; }
            return target + next;
        }
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();

        /// <summary>
        /// A seed here starts System.Random, unlike Unity's own generator, so the same seed gives a
        /// different sequence than in Unity.
        /// </summary>
        public static void InitState(int seed) { _rng = new System.Random(seed); }
        public static float value => _rng.Next(0, 0x1000001) / (float)0x1000000;
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return minInclusive + (int)(_rng.NextDouble() * ((long)maxExclusive - minInclusive));
            if (minInclusive > maxExclusive) return minInclusive - (int)(_rng.NextDouble() * ((long)minInclusive - maxExclusive));
            return minInclusive;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        // Unity's built-in layers, then the project's user layers from 8 (src/LayerDef.cs).
        static readonly string[] Names = new string[32];
        static LayerMask()
        {
            Names[0] = "Default"; Names[1] = "TransparentFX"; Names[2] = "Ignore Raycast"; Names[4] = "Water"; Names[5] = "UI";
            string[] user = { "Player", "PlayerWeapon", "Monster", "MonsterWeapon", "NoCrowed", "MapItem", "ImageEffect", "NoScnFade", "GunMu", "GunMuIgnore", "LeadRail", "NPC", "Terrain" };
            for (int i = 0; i < user.Length; i++) Names[8 + i] = user[i];
        }

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
