/*
 * Plays the game's music and sound effects from one persistent object, mapping enum requests and
 * enemy types to clips assigned in the Inspector. Static calls go through Instance to a private
 * method that picks a clip. One-shot and looping effects draw from a pool of child AudioSources
 * that GetSource reuses, and loops are also keyed by a caller id in loopingChannels so StopAudio
 * and pausing can reach them. Music plays on a separate AmbientSource that is replaced on every
 * change, either cross-faded by a coroutine or swapped at once. Awake must run before the MusicOn
 * and AudioOn setters, which use the static instance and save the flags through GameDataManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Serves two roles: it is the default wait in seconds between fade steps for PlayMusic, and it
    /// is the volume change applied on each step inside FadeMusic whatever speed is passed.
    /// </summary>
    public const float SLOW_FADE_SPEED = 0.1f;
    /// <summary>
    /// Passed as the wait between fade steps, it makes each step last about one frame, so a full
    /// cross-fade finishes in roughly ten frames instead of about a second.
    /// </summary>
    public const float FAST_FADE_SPEED = 0.001f;

    /// <summary>
    /// Name given to every music source object, both the first AmbientSource and each one that
    /// replaces it.
    /// </summary>
    private const string MUSIC_NAME = "MusicSource";

    /// <summary>
    /// Requested sound events. The PlayAudio overload without an enemy type handles weapon, truck
    /// and UI values. Enemy values only make a sound through the overload that also takes an
    /// EnemyType, and any value a method does not list plays nothing.
    /// </summary>
    public enum AudioState
    {
        // Weapons
        Boomsicle_Explosion,
        Boomsicle_Fire,
        Boomsicle_Transit,

        Brainfreeze_Charge,
        Brainfreeze_Large,
        Brainfreeze_Small,
        WeaponImpact,

        HotFudgeFunday_Fire,

        RapidPop_Fire,

        SingleScoop_Fire,

        // Enemy
        Enemy_Entry,
        Enemy_Hit,
        Enemy_Death,
        Enemy_Fire,
        Enemy_Exit,
        Enemy_Explosion,
        Enemy_Capture,
        Enemy_Pinch,
        Enemy_Spin,
        
        EnemyProjectile_Load,
        EnemyProjectile_FireContinuous,
        EnemyProjectile_Hit,
        EnemyProjectile_Off,
        
        // Player
        Truck_Movement,
        Truck_Jump,
        Truck_Land,
        Truck_Damage,
        Truck_SwitchWeapons,
        
        // UI
        SkPickUp,
        GenericButton
    }

    /// <summary>
    /// Each value picks one music clip in PlayMusicClip. All of them loop with a cross-fade except
    /// Loser, which plays once and replaces the current track without fading.
    /// </summary>
    public enum MusicState
    {
        MainMenu,
        SectorMap,
        Gameplay,
        Winning,
        Loser,
        Store,
    }
    
    // Boomsicle
    public AudioClip BoomsicleExplosion;
    public AudioClip BoomsicleFire;
    public AudioClip BoomsicleTransit;

    // Brainfreeze
    public AudioClip BrainFreezeCharge;
    public AudioClip BrainFreezeFireLarge;
    public AudioClip BrainFreezeFireSmall;

    /// <summary>
    /// One entry is picked at random for each WeaponImpact request, so the list must have at least
    /// one clip before that state is played.
    /// </summary>
    public List<AudioClip> WeaponImpactClips;

    // Hot Fudge Funday
    public AudioClip HotFurdgeFundayFire;

    // Rapid Pop
    public List<AudioClip> RapidPopFireClips;

    // Single Scoop
    public AudioClip SingleScoopFire;
    
    // Player
    public AudioClip TruckMovement;
    public AudioClip TruckJump;
    public AudioClip TruckLand;
    public AudioClip TruckDamage;
    public AudioClip TruckSwitchWeapons;
    
    // Lil Ray
    public AudioClip RayEntry;
    public AudioClip RayHitTruck;
    public AudioClip RayCharge;
    public AudioClip RayFire;
    public AudioClip RayHit;
    public AudioClip RayOff;
    public AudioClip RayDeath;

    // Lil Chips
    public AudioClip ChipEntry;
    public AudioClip ChipDeath;
    public AudioClip ChipHit;
    
    // Peaboty
    public AudioClip PeabotyEntry;
    public AudioClip PeabotyHit;
    public AudioClip PeabotyFire;
    public AudioClip PeabotyDeath;
    public AudioClip PeabotyProjectileHit;
    public AudioClip Peaboty2ProjectileHit;
    
    // Punk Rockit
    public AudioClip PunkEntry;
    public AudioClip PunkHit;
    public AudioClip PunkLoad;
    public AudioClip PunkFire;
    public AudioClip PunkExplosion;
    public AudioClip PunkRocketHit;
    public AudioClip PunkDeath;

    // Scrambles
    public AudioClip ScramblesEntry;
    public AudioClip ScramblesHit;
    public AudioClip ScramblesRotate;
    public AudioClip ScramblesFire;
    public AudioClip ScramblesGloopLand;
    public AudioClip ScramblesGloopDisappear;
    public AudioClip ScramblesGloopHit;
    public AudioClip ScramblesDeath;

    // Spinston
    public AudioClip SpinstonEntry;
    public AudioClip SpinstonCapture;
    public AudioClip SpinstonSpin;
    public AudioClip SpinstonHit;
    public AudioClip SpinstonPinch;
    public AudioClip SpinstonDeath;
    public AudioClip SpinstonExit;
    
    // Zippy
    public AudioClip ZippyEntry;
    public AudioClip ZippyHit;
    public AudioClip ZippyMovement;
    public AudioClip ZippyDeath;
    public AudioClip ZippyExit;

    // UI
    public AudioClip SKPickUp;
    public AudioClip GenericButtonClick;

    // Ambient Music
    public AudioClip MainMenuMusic;
    public AudioClip SectorMapMusic;
    public AudioClip GameplayMusic;
    public AudioClip WinningMusic;
    public AudioClip LoserMusic;
    public AudioClip StoreMusic;

    /// <summary>
    /// Current music source. It is created on the first PlayMusic call and replaced, never reused,
    /// by each later track. It stays null until then, which ToggleMusic and the pause code check
    /// for.
    /// </summary>
    AudioSource AmbientSource;
    /// <summary>
    /// UnpauseEnduringAudio restarts music only when this is set, and then clears it.
    /// </summary>
    bool musicPaused; // set when a pause stops music that was playing

    /// <summary>
    /// Applied to each new effect source when it is created. Music sources keep full volume, and
    /// changing this value later does not affect sources already in the pool.
    /// </summary>
    public float SoundFXVolume = 0.7f;

    /// <summary>
    /// Pool of effect sources. It only grows, and GetSource hands idle members out again.
    /// </summary>
    private List<AudioSource> soundSources = new List<AudioSource>();
    /// <summary>
    /// Looping effects keyed by caller id. GetSource does not hand out a source listed here until
    /// StopAudio or a pause removes its entry.
    /// </summary>
    private Dictionary<string, AudioSource> loopingChannels = new Dictionary<string, AudioSource>();

    /// <summary>
    /// Static backing field shared across scenes. The setter also mutes or unmutes the current
    /// music source and saves the flag.
    /// </summary>
    private static bool musicOn;
    public static bool MusicOn
    {
        get
        {
            return musicOn;
        }
        set
        {
            musicOn = value;
            // Uses the field rather than Instance, so setting this before any AudioManager's Awake
            // has run throws a null reference.
            instance.ToggleMusic(musicOn);
        }
    }
    
    private static bool audioOn;
    public static bool AudioOn
    {
        get
        {
            return audioOn;
        }
        set
        {
            audioOn = value;
            // Only pooled effect sources are muted this way; music follows MusicOn alone.
            instance.ToggleAudio(audioOn);
        }
    }

    private static AudioManager instance;
    /// <summary>
    /// Searches the scene when no instance has registered yet, and returns null when none exists,
    /// which the static play methods check for.
    /// </summary>
    public static AudioManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = (AudioManager) FindObjectOfType(typeof(AudioManager));
            }

            return instance;
        }
        set { instance = value; }
    }

    void Awake()
    {
        // Registers this object as the shared instance. A later AudioManager's Awake overwrites
        // the reference instead of being refused.
        instance = this;
        
        // Don't Destroy!
        DontDestroyOnLoad(gameObject);
        // Renames the object that has just been marked to persist across scene loads.
        instance.name = "__AudioManager";
    }

    void Start()
    {
        // Restores the saved settings through the setters, which also apply the mute state and
        // write the values back through GameDataManager.
        AudioOn = GameDataManager.GetAudioState();
        MusicOn = GameDataManager.GetMusicState();

        // Links pausing and resuming of looping effects and music to the gameplay UI's pause and
        // resume events. The handlers are added here and never removed.
        PRINORIA_GameplayUIManager.OnNotifyPauseRequest += () => PauseEnduringAudio();
        PRINORIA_GameplayUIManager.OnNotifyResumeRequest += () => UnpauseEnduringAudio();
    }

    /// <summary>
    /// Returns the registered instance without instantiating anything when there is one. Otherwise
    /// it clones the prefab, whose own Awake also sets instance. It logs an error and returns null
    /// when the prefab is null or has no AudioManager component.
    /// </summary>
    public static AudioManager CreateAudioManagerFromPrefab(GameObject prefab)
    {
        if (instance != null)
        {
            return instance;
        }

        if (prefab == null)
        {
            Debug.LogError("Prefab for AudioManager instance is null");
        }
        else
        {
            GameObject managerInstance = Instantiate(prefab) as GameObject;
            
            AudioManager managerComponent = managerInstance.GetComponent<AudioManager>();

            if (managerComponent != null)
            {
                instance = managerComponent;
            }
            else
            {
                Debug.LogError("Couldn't find AudioManager on new instance of prefab: " + prefab);
            }
        }

        return instance;
    }

    // MUSIC //
    public static void PlayMusic(MusicState state, float fadeSpeed = SLOW_FADE_SPEED)
    {
        // Does nothing when no AudioManager can be found, so callers need no null check of their
        // own.
        if (Instance != null)
        {
            Instance.PlayMusicClip(state, fadeSpeed);
        }
    }

    private void PlayMusicClip(MusicState state, float fadeSpeed)
    {
        // Ensures FadeMusic and PlayMusicClipOnce always have an AmbientSource to read. This first
        // source has no clip, which FadeMusic treats as nothing to fade out.
        if (AmbientSource == null)
        {
            AmbientSource = CreateNewSource(MUSIC_NAME, true);
        }

        switch (state)
        {
            case MusicState.MainMenu:
                PlayMusicClipEndless(MainMenuMusic, fadeSpeed);
                break;

            case MusicState.SectorMap:
                PlayMusicClipEndless(SectorMapMusic, fadeSpeed);
                break;

            case MusicState.Gameplay:
                PlayMusicClipEndless(GameplayMusic, fadeSpeed);
                break;

            case MusicState.Store:
                PlayMusicClipEndless(StoreMusic, fadeSpeed);
                break;

            case MusicState.Winning:
                PlayMusicClipEndless(WinningMusic, fadeSpeed);
                break;

            case MusicState.Loser:
                PlayMusicClipOnce(LoserMusic, fadeSpeed);
                break;
        }
    }

    /// <summary>
    /// A null clip is skipped and the current track keeps playing. Each call starts its own
    /// independent coroutine.
    /// </summary>
    private void PlayMusicClipEndless(AudioClip clip, float fadeSpeed)
    {
        if (clip != null)
        {
            StartCoroutine(FadeMusic(clip, fadeSpeed));
        }
    }

    /// <summary>
    /// fadeSpeed is not used here. The current source is stopped and destroyed at once, and a
    /// non-looping source at full volume takes its place, following the music mute flag.
    /// </summary>
    private void PlayMusicClipOnce(AudioClip clip, float fadeSpeed)
    {
        if (clip == null)
        {
            return;
        }

        if (AmbientSource.isPlaying)
        {
            AmbientSource.Stop();
        }

        Destroy(AmbientSource.gameObject);

        AudioSource newMusicSource = CreateNewSource(MUSIC_NAME, true);
        newMusicSource.volume = 1;

        newMusicSource.clip = clip;
        newMusicSource.loop = false;
        newMusicSource.mute = !MusicOn;

        newMusicSource.Play();

        AmbientSource = newMusicSource;
    }

    /// <summary>
    /// Cross-fades by starting the new clip silent on a fresh source. On each step it lowers the
    /// old source and raises the new one by SLOW_FADE_SPEED, then waits fadeSpeed seconds. From an
    /// old volume of 1 this takes about ten steps, or about one second at the default speed.
    /// Afterwards the old source is stopped and destroyed and the new one becomes AmbientSource.
    /// </summary>
    IEnumerator FadeMusic(AudioClip newClip, float fadeSpeed)
    {
        // Create a new source
        AudioSource newMusicSource = CreateNewSource(MUSIC_NAME, true);
        newMusicSource.volume = 0;

        // Set New Clip and play from Beginning
        newMusicSource.clip = newClip;
        newMusicSource.loop = true;
        // CreateNewSource set mute from the effects flag; music follows MusicOn instead.
        newMusicSource.mute = !MusicOn;
        newMusicSource.Play();

        // Fade Out Current if It has Clip
        if (AmbientSource.clip != null)
        {
            // A clipless AmbientSource is the placeholder made by PlayMusicClip, so there is
            // nothing to fade and the new track jumps to full volume. Otherwise the new source
            // gains as many steps as the old one loses, so an old volume of 0.5 ends after five
            // steps with the new track at 0.5.
            while (AmbientSource.volume > 0)
            {
                AmbientSource.volume -= SLOW_FADE_SPEED;
                newMusicSource.volume += SLOW_FADE_SPEED;

                yield return new WaitForSeconds(fadeSpeed);
            }
        }
        else
        {
            newMusicSource.volume = 1;
        }

        // Stop & Destroy Old
        if (AmbientSource.isPlaying)
        {
            AmbientSource.Stop();
        }

        // Destroying the GameObject also removes its AudioSource, so AmbientSource must be
        // reassigned before anything else reads it.
        Destroy(AmbientSource.gameObject);

        // Set New Ambient
        AmbientSource = newMusicSource;

        yield return null;
    }


    // AUDIO //
    public static void PlayAudio(AudioState state, string id = "")
    {
        if (Instance != null)
        {
            Instance.PlayAudioClip(state, id);
        }
    }

    /// <summary>
    /// Enemy events need the type because each enemy maps the same AudioState to its own clip. id
    /// only matters for looping states.
    /// </summary>
    public static void PlayAudio(AudioState state, EnemyBehavior.EnemyType type, string id = "")
    {
        if (Instance != null)
        {
            Instance.PlayAudioClip(state, type, id);
        }
    }

    /// <summary>
    /// Stops a loop that was started with the same id; an unknown id does nothing.
    /// </summary>
    public static void StopAudio(string id)
    {
        if (Instance != null)
        {
            Instance.StopAudioClip(id);
        }
    }
    
    /// <summary>
    /// Resolves weapon, truck and UI states to clips. Looping states register under id, so callers
    /// must pass the same id to StopAudio later. With the default empty id, only one such loop can
    /// run at a time across all callers.
    /// </summary>
    private void PlayAudioClip(AudioState state, string id = "")
    {
        switch (state)
        {
            // UI
            case AudioState.GenericButton:
            {
                PlayAudioOneShot(GenericButtonClick);
                break;
            }

            case AudioState.SkPickUp:
            {
                PlayAudioOneShot(SKPickUp);
                break;
            }

            // Weapons
            case AudioState.Boomsicle_Explosion:
            {
                PlayAudioOneShot(BoomsicleExplosion);
                break;
            }
            case AudioState.Boomsicle_Fire:
            {
                PlayAudioOneShot(BoomsicleFire);
                break;
            }
            case AudioState.Boomsicle_Transit:
            {
                // The transit sound loops until it is stopped by id, instead of playing once.
                PlayAudioLooping(state, BoomsicleTransit, id);
                break;
            }
            case AudioState.Brainfreeze_Charge:
            {
                PlayAudioLooping(state, BrainFreezeCharge, id);
                break;
            }
            case AudioState.Brainfreeze_Large:
            {
                PlayAudioOneShot(BrainFreezeFireLarge);
                break;
            }
            case AudioState.Brainfreeze_Small:
            {
                PlayAudioOneShot(BrainFreezeFireSmall);
                break;
            }
            case AudioState.HotFudgeFunday_Fire:
            {
                PlayAudioOneShot(HotFurdgeFundayFire);
                break;
            }
            case AudioState.RapidPop_Fire:
            {
                // Random.Range on ints excludes its upper bound, so with three clips the index is
                // 0, 1 or 2. An empty list throws, because index 0 does not exist.
                PlayAudioOneShot(RapidPopFireClips[Random.Range(0, RapidPopFireClips.Count)]);
                break;
            }
            case AudioState.SingleScoop_Fire:
            {
                PlayAudioOneShot(SingleScoopFire);
                break;
            }
            case AudioState.WeaponImpact:
                {
                    // Same random pick as RapidPop_Fire, made over the impact clips.
                    PlayAudioOneShot(WeaponImpactClips[Random.Range(0, WeaponImpactClips.Count)]);
                    break;
                }
            case AudioState.Truck_Damage:
            {
                PlayAudioOneShot(TruckDamage);
                break;
            }
            case AudioState.Truck_Jump:
            {
                PlayAudioOneShot(TruckJump);
                break;
            }
            case AudioState.Truck_Land:
            {
                PlayAudioOneShot(TruckLand);
                break;
            }
            case AudioState.Truck_Movement:
            {
                PlayAudioOneShot(TruckMovement);
                break;
            }
            case AudioState.Truck_SwitchWeapons:
            {
                PlayAudioOneShot(TruckSwitchWeapons);
                break;
            }
        }
    }

    /// <summary>
    /// Picks a clip first by enemy type and then by state. Paired variants such as LilChip and
    /// LilChip2, or Spinston and Spinston2, share one mapping. Peaboty2 matches Peaboty except for
    /// its projectile hit clip. A state a type does not list, or a type not listed here, makes no
    /// sound.
    /// </summary>
    private void PlayAudioClip(AudioState state, EnemyBehavior.EnemyType type, string id = "")
    {
        switch (type)
        {
            case EnemyBehavior.EnemyType.LilChip:
            case EnemyBehavior.EnemyType.LilChip2:
            {
                switch (state)
                {
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(ChipDeath);
                        break;
                    }
                        
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(ChipEntry);
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(ChipHit);
                        break;
                    }
                }
                break;
            }
            case EnemyBehavior.EnemyType.Peaboty:
            {
                switch (state)
                {
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(PeabotyDeath);
                        break;
                    }
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(PeabotyEntry);
                        break;
                    }
                    case AudioState.Enemy_Fire:
                    {
                        PlayAudioOneShot(PeabotyFire);
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(PeabotyHit);
                        break;
                    }
                    case AudioState.EnemyProjectile_Hit:
                    {
                        PlayAudioOneShot(PeabotyProjectileHit);
                        break;
                    }
                }
                break;
            }
            case EnemyBehavior.EnemyType.Peaboty2:
            {
                switch (state)
                {
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(PeabotyDeath);
                        break;
                    }
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(PeabotyEntry);
                        break;
                    }
                    case AudioState.Enemy_Fire:
                    {
                        PlayAudioOneShot(PeabotyFire);
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(PeabotyHit);
                        break;
                    }
                    case AudioState.EnemyProjectile_Hit:
                    {
                        PlayAudioOneShot(Peaboty2ProjectileHit);
                        break;
                    }
                }
                break;
            }
            case EnemyBehavior.EnemyType.PunkRockit:
            {
                switch (state)
                {
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(PunkDeath);
                        break;
                    }
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(PunkEntry);
                        break;
                    }
                    case AudioState.Enemy_Fire:
                    {
                        PlayAudioOneShot(PunkFire);
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(PunkHit);
                        break;
                    }
                    case AudioState.Enemy_Explosion:
                    {
                        PlayAudioOneShot(PunkExplosion);
                        break;
                    }
                    case AudioState.EnemyProjectile_Hit:
                    {
                        PlayAudioOneShot(PunkRocketHit);
                        break;
                    }
                    case AudioState.EnemyProjectile_Load:
                    {
                        PlayAudioOneShot(PunkLoad);
                        break;
                    }
                    case AudioState.EnemyProjectile_FireContinuous:
                    {
                        // This continuous state loops PunkExplosion under id until StopAudio is
                        // called with that id.
                        PlayAudioLooping(state, PunkExplosion, id);
                        break;
                    }
                }
                break;
            }
            case EnemyBehavior.EnemyType.Ray:
            {
                switch (state)
                {
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(RayDeath);
                        break;
                    }
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(RayEntry);
                        break;
                    }
                    case AudioState.Enemy_Fire:
                    {
                        // Ray's firing sound comes from EnemyProjectile_FireContinuous instead, so
                        // this state is accepted but stays silent.
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(RayHit);
                        break;
                    }
                    case AudioState.EnemyProjectile_FireContinuous:
                    {
                        PlayAudioLooping(state, RayFire, id);
                        break;
                    }
                    case AudioState.EnemyProjectile_Hit:
                    {
                        PlayAudioOneShot(RayHitTruck);
                        break;
                    }
                    case AudioState.EnemyProjectile_Load:
                    {
                        PlayAudioOneShot(RayCharge);
                        break;
                    }
                    case AudioState.EnemyProjectile_Off:
                    {
                        PlayAudioOneShot(RayOff);
                        break;
                    }
                }
                break;
            }
            case EnemyBehavior.EnemyType.Scrambles:
            {
                switch (state)
                {
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(ScramblesDeath);
                        break;
                    }
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(ScramblesEntry);
                        break;
                    }
                    case AudioState.Enemy_Fire:
                    {
                        PlayAudioOneShot(ScramblesFire);
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(ScramblesHit);
                        break;
                    }
                    case AudioState.Enemy_Spin:
                    {
                        PlayAudioOneShot(ScramblesRotate);
                        break;
                    }
                    case AudioState.EnemyProjectile_Hit:
                    {
                        PlayAudioOneShot(ScramblesGloopHit);
                        break;
                    }
                    case AudioState.EnemyProjectile_Load:
                    {
                        PlayAudioOneShot(ScramblesGloopLand);
                        break;
                    }
                    case AudioState.EnemyProjectile_Off:
                    {
                        PlayAudioOneShot(ScramblesGloopDisappear);
                        break;
                    }
                }
                break;
            }
            case EnemyBehavior.EnemyType.Spinston:
            case EnemyBehavior.EnemyType.Spinston2:
            {
                switch (state)
                {
                    case AudioState.Enemy_Capture:
                    {
                        // Capture loops for as long as its id stays registered.
                        PlayAudioLooping(state, SpinstonCapture, id);
                        break;
                    }
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(SpinstonDeath);
                        break;
                    }
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(SpinstonEntry);
                        break;
                    }
                    case AudioState.Enemy_Exit:
                    {
                        PlayAudioOneShot(SpinstonExit);
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(SpinstonHit);
                        break;
                    }
                    case AudioState.Enemy_Pinch:
                    {
                        PlayAudioOneShot(SpinstonPinch);
                        break;
                    }
                    case AudioState.Enemy_Spin:
                    {
                        PlayAudioOneShot(SpinstonSpin);
                        break;
                    }
                }
                break;
            }
            case EnemyBehavior.EnemyType.Zippy:
            {
                switch (state)
                {
                    case AudioState.Enemy_Death:
                    {
                        PlayAudioOneShot(ZippyDeath);
                        break;
                    }
                    case AudioState.Enemy_Entry:
                    {
                        PlayAudioOneShot(ZippyEntry);
                        break;
                    }
                    case AudioState.Enemy_Exit:
                    {
                        PlayAudioOneShot(ZippyExit);
                        break;
                    }
                    case AudioState.Enemy_Hit:
                    {
                        PlayAudioOneShot(ZippyHit);
                        break;
                    }
                    // Zippy maps its spin event to the movement clip.
                    case AudioState.Enemy_Spin:
                    {
                        PlayAudioOneShot(ZippyMovement);
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Null clips are ignored, so an unassigned Inspector field simply gives silence.
    /// </summary>
    private void PlayAudioOneShot(AudioClip clip)
    {
        if (clip != null)
        {
            GetSource().PlayOneShot(clip);
        }
    }

    /// <summary>
    /// If id is already registered, the call starts nothing, so repeated events do not double a
    /// loop. GetSource still runs first, so a new pooled source may be created even then.
    /// </summary>
    private void PlayAudioLooping(AudioState state, AudioClip clip, string id)
    {
        if (clip != null)
        {
            AudioSource channel = GetSource();

            if (!loopingChannels.ContainsKey(id))
            {
                loopingChannels.Add(id, channel);

                channel.clip = clip;
                channel.Play();
                channel.loop = true;
            }
        }
    }

    /// <summary>
    /// Returns the first pooled source that is idle and not reserved by a looping id; otherwise it
    /// creates one. Names follow the pool size at creation, so with three sources the new one is
    /// named SoundSource3.
    /// </summary>
    private AudioSource GetSource()
    {
        // Scan Through Any Existing Game ObjectSounds
        foreach (AudioSource audioSrc in soundSources)
        {
            // A paused loop is not playing but is still listed, so this check stops it from being
            // handed out and overwritten.
            if (!audioSrc.isPlaying && !loopingChannels.ContainsValue(audioSrc))
            {
                return audioSrc;
            }
        }

        // Not Found - Create New Source
        soundSources.Add(CreateNewSource("SoundSource" + soundSources.Count));

        return soundSources[soundSources.Count - 1];
    }

    /// <summary>
    /// Builds an AudioSource on a new child of this manager, muted according to the effects flag.
    /// Effect sources get SoundFXVolume; music sources are left for their callers to set.
    /// </summary>
    private AudioSource CreateNewSource(string name, bool isMusic = false)
    {
        // Create a new GameObject with an AudioSource component as a child of our audio manager
        GameObject newAudioSourceGO = new GameObject();
        newAudioSourceGO.AddComponent<AudioSource>();

        DontDestroyOnLoad(newAudioSourceGO);
        
        newAudioSourceGO.transform.parent = gameObject.transform;
        newAudioSourceGO.transform.position = Vector3.zero;
        newAudioSourceGO.name = name;

        newAudioSourceGO.GetComponent<AudioSource>().mute = !AudioOn;

        if (!isMusic)
        {
            // The legacy audio property returns the AudioSource added above.
            newAudioSourceGO.audio.volume = SoundFXVolume;
        }

        return newAudioSourceGO.audio;
    }

    /// <summary>
    /// Resetting loop and clip returns the source to an idle state, so GetSource can hand it out
    /// again once its entry is removed.
    /// </summary>
    private void StopAudioClip(string id)
    {
        if (loopingChannels.ContainsKey(id))
        {
            // Get Clip
            AudioSource activeClip = loopingChannels[id];

            // Stop and Reset
            activeClip.Stop();
            activeClip.loop = false;
            activeClip.clip = null;

            loopingChannels.Remove(id);
        }
    }


    // SETTINGS //
    private void ToggleAudio(bool isOn)
    {
        // Saves the flag before applying it.
        GameDataManager.SetAudioState(isOn);
        
        // Mute all sources
        foreach (AudioSource source in soundSources)
        {
            // Only pooled effect sources are affected; AmbientSource is muted separately through
            // MusicOn.
            source.mute = !isOn;
        }
    }
    
    private void ToggleMusic(bool isOn)
    {
        GameDataManager.SetMusicState(isOn);

        // Mute Music Sources
        if (AmbientSource != null)
        {
            AmbientSource.mute = !isOn;
        }
    }

    // Pause & Unpause
    public void UnpauseEnduringAudio(bool audio = true, bool music = true)
    {
        // Uses the body of PauseEnduringAudio with pause set to false. audio and music choose
        // which groups are resumed.
        PauseEnduringAudio(audio, music, false);
    }
    
    /// <summary>
    /// The pause branch pauses every playing loop and drops entries whose source is destroyed or
    /// already silent, so resume does not restart a finished loop. Music is paused only if it is
    /// playing, and musicPaused records that.
    /// </summary>
    public void PauseEnduringAudio(bool audio = true, bool music = true, bool pause = true)
    {
        if (pause)
        {
            // Pause Looping SFX
            if (audio)
            {
                // Keys are collected here and removed after the loop, because changing a
                // Dictionary while enumerating its keys throws.
                List<string> killList = new List<string>();
                
                foreach (string key in loopingChannels.Keys)
                {
                    // A destroyed Unity object compares equal to null here.
                    if (loopingChannels[key] != null)
                    {
                        if (loopingChannels[key].isPlaying)
                        {
                            loopingChannels[key].Pause();
                        }
                        else
                        {
                            killList.Add(key);
                        }
                    }
                    else
                    {
                        killList.Add(key);
                    }
                }
                
                foreach (var dyingKey in killList)
                {
                    loopingChannels.Remove(dyingKey);
                }
            }

            // Pause Music
            if (music)
            {
                if (AmbientSource != null && AmbientSource.isPlaying)
                {
                    AmbientSource.Pause();
                    musicPaused = true;
                }
            }
        }
        else
        {
            // Restart Looping SFX
            if (audio)
            {
                // Calls Play on every loop that survived the pause pass.
                foreach (string key in loopingChannels.Keys)
                {
                    if (loopingChannels[key] != null)
                    {
                        loopingChannels[key].Play();
                    }
                }
            }

            // Unpause Music
            if (music)
            {
                // musicPaused stops resume from starting music that had already stopped before the
                // pause, such as a finished Loser track.
                if (AmbientSource != null && !AmbientSource.isPlaying && musicPaused)
                {
                    AmbientSource.Play();
                }
                // Cleared even when nothing restarted, so a second resume does nothing.
                musicPaused = false;
            }
        }
    }
}
