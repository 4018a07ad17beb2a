/*
 * Plays the assigned VideoClip into a RawImage and loops it without end. When the component is
 * enabled, PlayVideo adds a VideoPlayer and an AudioSource, wires the clip's audio through them
 * and plays. When playback stops, playVedioAgain prepares and plays the same player again and then
 * restarts itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class StreamVideo : MonoBehaviour
{
    public VideoClip videoToPlay;
    public RawImage Image;
    public VideoPlayer videoPlayer;
    public VideoSource videoSource;
    public AudioSource audioSource;
    public string[] Urls;

    /// <summary>
    /// Each enable starts PlayVideo, which adds a new VideoPlayer and AudioSource to this object.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(PlayVideo());

    }

    IEnumerator PlayVideo()
    {
        videoPlayer = gameObject.AddComponent<VideoPlayer>();
        audioSource = gameObject.AddComponent<AudioSource>();
        // Audio
        audioSource.Pause();
        // Routing track 0 into the AudioSource is why audioSource.Play is called with each
        // videoPlayer.Play.
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSource);
        // Video Source
        videoPlayer.clip = videoToPlay;
        videoPlayer.Prepare();
        // The loop body ends in break, so this waits at most one second. Play runs only if
        // preparation finished by then.
        while (!videoPlayer.isPrepared)
        {
            Debug.Log("not prepsred");
            yield return new WaitForSeconds(1);
            break;
        }
        Debug.Log("prepared");
        Image.texture = videoPlayer.texture;
        if (videoPlayer.isPrepared) {
            videoPlayer.Play();
            audioSource.Play();

        }
        // Polls each frame until playback stops, then hands off to the replay coroutine.
        while (videoPlayer.isPlaying)
        {
            yield return null;
        }
        StartCoroutine(playVedioAgain());
    }



    /// <summary>
    /// Re-prepares and replays the existing player, then starts itself again, so the clip repeats
    /// while the object stays active.
    /// </summary>
    IEnumerator playVedioAgain()
    {

        videoPlayer.Prepare();
        while (!videoPlayer.isPrepared)
        {
            Debug.Log("not prepsred");
            yield return new WaitForSeconds(1);
            break;
        }
        Debug.Log("prepared");
        Image.texture = videoPlayer.texture;
        if (videoPlayer.isPrepared)
        {
            videoPlayer.Play();
            audioSource.Play();

        }
        while (videoPlayer.isPlaying)
        {
            yield return null;
        }
        StartCoroutine(playVedioAgain());

    }

}
