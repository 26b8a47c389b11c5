/*
 * Makes a light flicker like a flame. Each frame it raises the intensity above its starting value
 * with Perlin noise, moves the object around its starting position, and dims the color slightly in
 * a pulse. Start must run before Update, because it caches the Light, intensity, position and
 * color that every offset is built on.
 */
using UnityEngine;

public class FlammeFlickering : MonoBehaviour
{
    new Light light;

    Vector3 initPos;
    float initIntensity;

    float timePassed;

    Color originalColor;

    float seedY; float seedZ;

    // Use this for initialization
    void Start()
    {
        light = gameObject.GetComponent<Light>();
        initIntensity = light.intensity;

        initPos = transform.position;

        originalColor = light.color;

        seedY = 98.05f;
        seedZ = 32.4f;
    }

    // Update is called once per frame
    void Update()
    {
        // Mathf.PerlinNoise returns roughly 0 to 1, so the intensity stays between initIntensity
        // and about one above it.
        light.intensity = initIntensity + Mathf.PerlinNoise(
            Mathf.Sin(Time.time),
            Mathf.Sin(Time.time)
            );



        Vector3 displacement = initPos;
        // Subtracting 0.5 centres the noise, so each axis moves about half a unit either side of
        // initPos.
        displacement.x += Mathf.PerlinNoise(
            Mathf.Sin(Time.time * 0.25f),
            Mathf.Sin(Time.time * 0.50f)
            ) - 0.5f;




        // The seed added inside the sine shifts its phase, so y and z don't move in step with x.
        displacement.y += Mathf.PerlinNoise(
            Mathf.Sin(seedY + Time.time * 0.25f),
            Mathf.Sin(seedY + Time.time * 0.50f)
            ) - 0.5f;

        displacement.z += Mathf.PerlinNoise(
            Mathf.Sin(seedZ + Time.time * 0.25f),
            Mathf.Sin(seedZ + Time.time * 0.50f)
            ) - 0.5f;

        transform.position = displacement;




        timePassed = Time.time;
        // Keeps only the fractional part of the time, so timePassed is always in [0, 1).
        timePassed -= Mathf.Floor(timePassed);

        light.color = originalColor * CalculateChange();
    }

    float CalculateChange()
    {
        // Six full sine cycles per second, giving a factor from 0.90 to 1.00; e.g. timePassed
        // 0.125 gives sin(1.5π) = -1, so 0.05 + 0.95 = 1.0.
        return (-Mathf.Sin(timePassed * 12 * Mathf.PI) * 0.05f) + 0.95f;
    }

}
