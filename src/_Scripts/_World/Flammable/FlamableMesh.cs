/*
 * Spawns and runs a fire effect over a mesh on behalf of a host MonoBehaviour. Create checks the
 * Data and returns null for missing fields or a mesh with no vertices. Burn instantiates the fire
 * prefab under the host and fits every child ParticleSystem to the mesh. It then waits
 * flameDuration on the host's coroutine runner, stops emission, and destroys the fire
 * extinguishDuration seconds later. The fire and particle fields hold only the latest Burn's
 * objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlamableMesh
{
    #region VARIABLES
    public class Data
    {
        public Mesh mesh = null;
        public MonoBehaviour monoBehaviour = null;
        public GameObject firePrefab = null;

        public float flameDuration = 1.0f;
        public float flameRateFactor = 1.0f;
        public float extinguishDuration = 1.0f;
    }
    Data data;
    ParticleSystem[] particleSystems;
    GameObject fire;
    #endregion

    #region METHODS
    /// <summary>
    /// Private, so instances come only through Create's checks.
    /// </summary>
    private FlamableMesh(Data _data)
    {
        data = _data;
    }

    public static FlamableMesh Create(Data _data)
    {
        if (_data == null || _data.mesh == null || _data.monoBehaviour == null || _data.firePrefab == null)
        {
            Debug.LogWarning("FlamableMesh : [Invalide Data Sent] -> Creation Failed !");
            return null;
        }

        if (_data.mesh.vertexCount <= 0)
        {
            Debug.LogWarning("FlamableMesh : [Empty Mesh Sent] -> Creation Failed !");
            return null;
        }

        return new FlamableMesh(_data);
    }

    public void Burn(Vector3 _position)
    {
        InstantiateFire();

        if (fire != null)
        {
            if (ConfigureParticleSystems(fire))
            {
                // The coroutine runs on the host because this class is not a MonoBehaviour.
                data.monoBehaviour.StartCoroutine(BurnCoroutine());
            }
        }
    }

    IEnumerator BurnCoroutine()
    {
        yield return new WaitForSeconds(data.flameDuration);
        StopParticleSystems();
        
        // Stop lets the particles already alive finish, and the delayed Destroy removes the object
        // after extinguishDuration.
        MonoBehaviour.Destroy(fire, data.extinguishDuration);
    }

    void InstantiateFire()
    {
        fire = MonoBehaviour.Instantiate(data.firePrefab, data.monoBehaviour.transform);
        fire.transform.localPosition = Vector3.zero;
        fire.transform.localRotation = Quaternion.identity;
    }

    bool ConfigureParticleSystems(GameObject _particleGameObject)
    {
        particleSystems = _particleGameObject.GetComponentsInChildren<ParticleSystem>();
        if (particleSystems != null && particleSystems.Length > 0)
        {
            foreach (ParticleSystem _PS in particleSystems)
            {
                ParticleSystem.MainModule _psMain = _PS.main;
                ParticleSystem.EmissionModule _psEmission = _PS.emission;
                ParticleSystem.ShapeModule _psShape = _PS.shape;

                _psMain.playOnAwake = true;
                // Both emission limits scale by flameRateFactor; the int cast truncates, so 1000 ×
                // 1.5 gives 1500 but 5 × 0.3 gives 1.
                _psMain.maxParticles = (int)(_psMain.maxParticles * data.flameRateFactor);
                _psEmission.rateOverTimeMultiplier = _psEmission.rateOverTimeMultiplier * data.flameRateFactor;
                // The shape module takes the burning mesh and the host's world scale.
                _psShape.mesh = data.mesh;
                _psShape.scale = data.monoBehaviour.transform.lossyScale;
            }

            return true;
        }

        return false;
    }

    void StopParticleSystems()
    {
        if (particleSystems != null && particleSystems.Length > 0)
        {
            foreach (ParticleSystem _PS in particleSystems)
            {
                _PS.Stop();
            }
        }
    }
    #endregion
}
