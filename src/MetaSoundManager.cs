/*
 * Keeps global sound-effect and music volume factors and pushes them to every sound or music
 * producer found, multiplying each factor by the producer's own maximum volume. The public setters
 * also persist the value to the options file as a whole-number percent, while SetFromConfig
 * applies loaded values without writing back. On the time manager's pause and unpause events it
 * pauses or resumes producers' audio sources and the music sources.
 */
using UnityEngine;
using System.Linq;

public class MetaSoundManager : MonoBehaviour
{
    static float _sfxVolume = 1;
    static float _musicVolume = 1;

    public static float sfxVolume
    {
        get { return _sfxVolume; }
        set
        {
            _sfxVolume = value;
            AdjustSFX();
            // Truncates to a whole percent, so 0.756 is stored as 75.
            int sfxNum = (int)(_sfxVolume * 100);
            OptionsManager.Write(OptionsManager.OptionType.SoundFX, sfxNum.ToString());
        }
    }

    public static float musicVolume
    {
        get { return _musicVolume; }
        set
        {
            _musicVolume = value;
            AdjustMusic();
            int musicNum = (int)(_musicVolume * 100);
            OptionsManager.Write(OptionsManager.OptionType.Music, musicNum.ToString());
        }
    }

    public static void SetFromConfig(float sfx, float music)
    {
        _sfxVolume = sfx;
        _musicVolume = music;
        Adjust();
    }

    void Start()
    {
        TimeManager.instance.OnPause += Pause;
        TimeManager.instance.OnUnPause += UnPause;
        Adjust();
    }

    public static void Adjust()
    {
        AdjustSFX();
        AdjustMusic();
    }

    public static void AdjustSFX()
    {
        InterfaceHelper.FindObjects<ISoundProducer>(false).ForEach(s =>
        {
            // A producer with maximum 0.4 at a factor of 0.5 gets a volume of 0.2.
            s.SetVolumeTo(_sfxVolume * s.GetMaxVolume());
        });
    }

    public static void AdjustMusic()
    {
        InterfaceHelper.FindObjects<IMusicProducer>(false).ForEach(s =>
        {
            s.SetVolumeTo(_musicVolume * s.GetMaxVolume());
        });
    }

    void Pause()
    {
        InterfaceHelper.FindObjects<ISoundProducer>(false)
            .Where(s => s.GetAudioSource() != null && !(s is UISoundManager))
            .ToList()
            .ForEach(s => s.GetAudioSource().Pause());

        if (PauseMusicManager.instance != null)
            PauseMusicManager.instance.Pause();

        if(MusicManager.instance!=null)
            MusicManager.instance.GetAudioSource().Pause();

    }

    void UnPause()
    {
        InterfaceHelper.FindObjects<ISoundProducer>(false)
            .Where(s => s.GetAudioSource() != null && !(s is UISoundManager))
            .ToList()
            .ForEach(s => s.GetAudioSource().UnPause());

        if (PauseMusicManager.instance != null)
            PauseMusicManager.instance.UnPause();

        if (MusicManager.instance != null)
            MusicManager.instance.GetAudioSource().UnPause();
    }
}
