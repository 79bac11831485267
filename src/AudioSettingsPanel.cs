/*
 * Options page with music and sound-effect sliders. On enable the sliders take the current
 * volumes, and drag-finished handlers are attached one frame later. Releasing a slider writes its
 * volume and plays the slider sound.
 */
using UnityEngine;
using System.Collections;

public class AudioSettingsPanel : OptionsSubPanel {
    public UISlider sliderMusic;
    public UISlider sliderSFX;

    protected override void OnEnable() {
        base.OnEnable();
        sliderSFX.value = MetaSoundManager.sfxVolume;
        sliderMusic.value = MetaSoundManager.musicVolume;
        StartCoroutine(SetDelegates());
    }

    /// <summary>
    /// Sets callbacks (needs to delay by one frame).
    /// </summary>
    /// <returns></returns>
    private IEnumerator SetDelegates() {
        yield return new WaitForEndOfFrame();
        sliderMusic.onDragFinished += UpdateMusic;
        sliderSFX.onDragFinished += UpdateSFX;
    }

    protected override void OnDisable() {
        base.OnDisable();

        // This removal pairs with the single subscription made in SetDelegates, so handlers do not
        // pile up across repeated enables.
        sliderMusic.onDragFinished -= UpdateMusic;
        sliderSFX.onDragFinished -= UpdateSFX;
    }

    private void UpdateSFX() {
        // Volume is written only when a drag finishes, not while the slider moves.
        MetaSoundManager.sfxVolume = sliderSFX.value;
        options.PlaySound(options.slider);
    }

    private void UpdateMusic() {
        MetaSoundManager.musicVolume = sliderMusic.value;
        options.PlaySound(options.slider);
    }

    protected override void Reset() {
        // Reset only moves the sliders to the stored string defaults; the volumes themselves are
        // written by UpdateSFX and UpdateMusic.
        sliderSFX.value = float.Parse(OptionsManager.defaultConfig[OptionsManager.OptionType.SoundFX]);
        sliderMusic.value = float.Parse(OptionsManager.defaultConfig[OptionsManager.OptionType.Music]);
    }

}
