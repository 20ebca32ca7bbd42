// Stand-in for the Particle Playground asset (namespace ParticlePlayground): particle sets with a list of
// manipulators that pull particles toward a transform, and a switch for emitting. Nothing is simulated or
// drawn. Only the members that src/ and player/ call.
using System.Collections.Generic;
using UnityEngine;

namespace ParticlePlayground
{
    public class PlaygroundParticlesC : MonoBehaviour
    {
        public List<ManipulatorObjectC> manipulators = new List<ManipulatorObjectC>();

        private bool m_Emitting;

        public void Emit(bool setEmission) { m_Emitting = setEmission; }
    }

    public class ManipulatorObjectC
    {
        public Transform transform;
        public bool enabled = true;
        public float size;
        public float strength;
        public AnimationCurve particleLifetimeStrength;
    }

    public static class PlaygroundC
    {
        /// <summary>Adds a new manipulator on that transform to the particles and returns it.</summary>
        public static ManipulatorObjectC ManipulatorObject(Transform transform, PlaygroundParticlesC particles)
        {
            ManipulatorObjectC manipulator = new ManipulatorObjectC { transform = transform };
            particles.manipulators.Add(manipulator);
            return manipulator;
        }
    }
}
