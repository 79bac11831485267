/*
 * Shows the camera effects, vsync and anti-aliasing settings, and applies each change to
 * QualitySettings and OptionsManager at once. Each dropdown item carries the integer setting as
 * its data and the label as its text. The two dictionaries map between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VideoSettingsPanel : OptionsSubPanel
{
    [Header("Checkboxes")]
    public CheckBox cameraOverlay;

    public UIPopupList drpAA;
    public UIPopupList drpVSync;

    /// <summary>
    /// Keys are QualitySettings.vSyncCount values; only 0, 1 and 2 can be shown.
    /// </summary>
    Dictionary<int, string> vsync;

    /// <summary>
    /// Keys are QualitySettings.antiAliasing sample counts 0, 2, 4 and 8.
    /// </summary>
    Dictionary<int, string> antialiasing;

    protected override void Awake()
    {
        base.Awake();

        // Vsync
        vsync = new Dictionary<int, string>() {
            { 0, "None" },
            { 1, "1x" },
            { 2, "2x" }
        };

        drpVSync.Clear();
        foreach(var key in vsync.Keys) {
            drpVSync.AddItem(vsync[key], key);
        }

        // AA
        antialiasing = new Dictionary<int, string>() {
            { 0, "None" },
            { 2, "2x" },
            { 4, "4x" },
            { 8, "8x" }
        };

        drpAA.Clear();
        foreach (var key in antialiasing.Keys) {
            drpAA.AddItem(antialiasing[key], key);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        cameraOverlay.Toggle(PlanarCameraController.showCameraEffects);
        // The current setting must be a key in the map, or the lookup throws.
        drpVSync.value = vsync[QualitySettings.vSyncCount];
        drpAA.value = antialiasing[QualitySettings.antiAliasing];

        cameraOverlay.SetAction(UpdateCameraEffects);

        // The change handlers are attached later, so the values set above are not written back or
        // played as clicks.
        StartCoroutine(SetDelegates());
    }

    IEnumerator SetDelegates()
    {
        yield return new WaitForEndOfFrame();
        EventDelegate.Add(drpVSync.onChange, SetVSync);
        EventDelegate.Add(drpAA.onChange, SetAA);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        cameraOverlay.SetAction(null);

        // Removing them here pairs with the delayed add, so each enable attaches one handler.
        EventDelegate.Remove(drpVSync.onChange, SetVSync);
        EventDelegate.Remove(drpAA.onChange, SetAA);
    }

    override protected void Reset()
    {
        // Defaults come from OptionsManager as strings: "1" means camera effects on, and the
        // others parse to the dictionary keys.
        cameraOverlay.Toggle(OptionsManager.defaultConfig[OptionsManager.OptionType.CameraFX] == "1");
        UpdateCameraEffects();

        // With the handlers attached, changing these values goes through SetVSync and SetAA, which
        // apply and store the defaults.
        drpVSync.value = vsync[int.Parse(OptionsManager.defaultConfig[OptionsManager.OptionType.VSync])];
        drpAA.value = antialiasing[int.Parse(OptionsManager.defaultConfig[OptionsManager.OptionType.AntiAliasing])];
    }

    void UpdateCameraEffects()
    {
        PlanarCameraController.showCameraEffects = cameraOverlay.toggle;
    }

    void SetVSync()
    {
        // The item data added in Awake is the int key, so the cast gives back, for example, 2 for
        // "2x".
        QualitySettings.vSyncCount = (int)drpVSync.data;
        OptionsManager.Write(OptionsManager.OptionType.VSync, QualitySettings.vSyncCount.ToString());
        options.PlaySound(options.slider);
    }

    void SetAA()
    {
        QualitySettings.antiAliasing = (int)drpAA.data;
        OptionsManager.Write(OptionsManager.OptionType.AntiAliasing, QualitySettings.antiAliasing.ToString());
        options.PlaySound(options.slider);
    }
}
