/*
 * Pulses a PostProcessVolume's weight between min and max along a sine wave of angular speed
 * pulseSpeed.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class Pulse : MonoBehaviour
{

    public float pulseSpeed, max, min;

    PostProcessVolume volume;
    float weightRange, weightOffset, rawSine;


    // on start
    void Start()
    {

        volume = GetComponent<PostProcessVolume>();
        volume.weight = 1f;

        weightRange = max - min;
        weightOffset = min;

        rawSine = ((Mathf.Sin(Time.time) / 2f) + 0.5f) / pulseSpeed;

    }

    // update function
    void Update()
    {

        rawSine = (Mathf.Sin(Time.time * pulseSpeed) / 2f) + 0.5f;

        // The sine is mapped to 0..1 and then into range. For example, min 0.2 and max 0.8 give
        // weights from 0.2 to 0.8.
        volume.weight = (rawSine * weightRange) + weightOffset;
    }
}
