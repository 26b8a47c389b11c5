/*
 * Makes an object catch fire once when a FireBall hits it, by collision or by trigger. Start packs
 * the object's mesh, the fire prefab and the durations into FlamableMesh.Create; if that returns
 * null, hits do nothing. On the first hit it asks FlamableMesh to burn and runs Carbonize, which
 * darkens the object's material over flameDuration. The burned flag blocks any later hit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Flamable : MonoBehaviour
{
    #region VARIABLES
    [SerializeField] GameObject firePrefab;
    [SerializeField] float flameDuration = 1.0f;

    [SerializeField] float flameRateFactor = 1.0f;
    [SerializeField] float extinguishDuration = 1.0f;

    /// <summary>
    /// Final value of the material's "Blackness" float.
    /// </summary>
    [SerializeField] float carbonisation = 1.0f;

    FlamableMesh flamableMesh;
    MeshRenderer meshRenderer;
    Material material;
    bool burned = false;
    #endregion

    #region METHODES
    #region PRIVATES
    void Start()
    {
        FlamableMesh.Data _data = new FlamableMesh.Data();

        MeshFilter _meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer != null)
        {
            material = meshRenderer.material;
        }

        if (_meshFilter != null)
        {
            _data.mesh = _meshFilter.mesh;
        }

        _data.monoBehaviour = this;
        _data.firePrefab = firePrefab;

        _data.flameDuration = flameDuration;
        _data.flameRateFactor = flameRateFactor;
        _data.extinguishDuration = extinguishDuration;

        flamableMesh = FlamableMesh.Create(_data);

        burned = false;
    }

    void OnCollisionEnter(Collision _collision)
    {
        if (!burned)
        {
            if (_collision.collider.GetComponent<FireBall>() != null)
            {
                if (flamableMesh != null)
                {
                    flamableMesh.Burn(_collision.collider.transform.position);
                    StartCoroutine(Carbonize(flameDuration));
                    burned = true;
                }
            }
        }
    }

    void OnTriggerEnter(Collider _collider)
    {
        if (!burned)
        {
            if (_collider.GetComponent<FireBall>() != null)
            {
                if (flamableMesh != null)
                {
                    flamableMesh.Burn(_collider.transform.position);
                    StartCoroutine(Carbonize(flameDuration));
                    burned = true;
                }
            }
        }
    }

    /// <summary>
    /// Ramps "Blackness" linearly from 0 to carbonisation over _t seconds, one step per frame; with
    /// _t = 2 and carbonisation 1 it is 0.5 after one second. Mathf.Lerp clamps, so the last step
    /// can't overshoot.
    /// </summary>
    IEnumerator Carbonize(float _t)
    {
        float _timer = 0;
        while (_timer < _t && material != null)
        {
            _timer += Time.deltaTime;
            material.SetFloat("Blackness", Mathf.Lerp(0, carbonisation, _timer / _t));

            yield return 0;
        }
    }
    #endregion
    #endregion
}
