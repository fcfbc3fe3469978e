using UnityEngine;

// Must be in a non-nested namespace
public static class AudioSourceExtension
{

    private static float _fxVolume = 1.0f;
    private static float _musicVolume = 1.0f;
    //-----------------------------------------------------
    // Must be a static method with 
    // first parameter being the type you want to extend
    // Use the 'this' modifier before the first parameter
    //-----------------------------------------------------
    public static void PlaySound(
        this AudioSource inAudioSource,
        AudioClip inAudioClip,
        AudioCategory inType = AudioCategory.FX,
        float volumeLevel = 1.0f)
    {

        // assign the clip to the source
        inAudioSource.clip = inAudioClip;

        // set the volume
        inAudioSource.volume = volumeLevel;

        // play the clip
        inAudioSource.Play();
    }

    public enum AudioCategory
    {
        FX,
        MUSIC
    }
}
