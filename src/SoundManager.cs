/*
 * Plays background music on one audio source and short effects on a pool of sources, using clips
 * assigned in the inspector. Awake restores the saved music and effect switches, which default to
 * on. The enable and disable methods change volume, mute and enabled together, so the play methods
 * only need to check the enabled flag.
 */
using UnityEngine;


public class SoundManager : MonoBehaviour {

    public static SoundManager instance = null;
    /// <summary>
    /// Values index backgroundClips, so clip order must match: HOME is 2 and plays
    /// backgroundClips[2].
    /// </summary>
    public enum BackgroundType { GAME, TYPING, HOME }
    /// <summary>
    /// Values index efxClips the same way: BEEP plays efxClips[0], ALARM plays efxClips[1].
    /// </summary>
    public enum EfxType { BEEP, ALARM };

    public AudioSource[] efxSources;
    public AudioSource backgorundSource;

    public AudioClip[] backgroundClips;
    public AudioClip[] efxClips;

    public float lowPitchRange = .95f;
    public float highPitchRange = 1.05f;



    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        DontDestroyOnLoad(gameObject);
        
        if(SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_BGM,true))
            enableBGM();
        else
            disableBGM();
        
        if(SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_SFX,true))
            enableSFX();
        else
            disableSFX();
    }
    
    public void enableBGM()
    {
        backgorundSource.enabled = true;
        backgorundSource.volume = 1;
        backgorundSource.mute = false;
    }

    public void disableBGM()
    {
        backgorundSource.volume = 0;
        backgorundSource.mute = true; 
        backgorundSource.enabled = false;
    }

    public void enableSFX()
    {
        for(int i=0;i<efxSources.Length;i++)
        {
            efxSources[i].enabled = true;
            efxSources[i].volume = 1;
            efxSources[i].mute = false;
        }
    }

    public void disableSFX()
    {
        for (int i = 0; i < efxSources.Length; i++)
        {
            efxSources[i].volume = 0;
            efxSources[i].mute = true;
            efxSources[i].enabled = false;
        }
    }


    public void playBackground(BackgroundType type)
    {
        if(!backgorundSource.enabled)
            return;

        backgorundSource.clip = backgroundClips[(int)type];
        backgorundSource.Play();
    }
    public void stopBackground()
    {
            backgorundSource.Stop();
    }

    /// <summary>
    /// Source 0's enabled flag stands for the whole pool, since enableSFX and disableSFX switch all
    /// sources together. The first idle source is used; if every source is busy, idx stays 0 and
    /// that source's sound is cut off. With three sources where 0 and 1 are playing, idx becomes 2.
    /// </summary>
    public void PlaySingle(EfxType type)
    {
        int idx = 0;
        if(!efxSources[idx].enabled)
            return;
        

        for(int i=0;i<efxSources.Length;i++)
        {
            if (!efxSources[i].isPlaying)
            {
                idx = i;
                break;    
            }
        }


        efxSources[idx].clip = efxClips[(int)type];

        efxSources[idx].Play();
    }

    /// <summary>
    /// Float Random.Range includes both ends, so pitch lies between 0.95 and 1.05; the int overload
    /// excludes clips.Length.
    /// </summary>
    public void RandomizeSfx(int index, params AudioClip[] clips)
    {
        int randomIndex = Random.Range(0, clips.Length);
        float randomPitch = Random.Range(lowPitchRange, highPitchRange);

        efxSources[index].pitch = randomPitch;
        efxSources[index].clip = clips[randomIndex];
        efxSources[index].Play();
    }


}
