/*
 * One row of the key-binding list, with a main box and an alternate box, each backed by a nullable
 * key. Editing a box reads the pressed key from KeyManager and writes its name into the box, but a
 * value equal to the other box is cleared instead. The box then drops focus, and a frame later the
 * parent KeyBindingsPanel updates its entries. Rows count as equal when their label texts match.
 */
using UnityEngine;
using System.Collections;
using System;

public class KeyBindingEntry : MonoBehaviour, IEquatable<KeyBindingEntry> {

    public UILabel txt;

    public UIInput main;
    public UIInput alt;

    public KeyCode? keyMain;
    public KeyCode? keyAlt;

    void OnEnable() {
        // Listeners are added on enable and removed on disable, so they never stack.
        EventDelegate.Add(main.onChange, ChangeMain);
        EventDelegate.Add(alt.onChange, ChangeAlt);
    }

    void OnDisable() {
        EventDelegate.Remove(main.onChange, ChangeMain);
        EventDelegate.Remove(alt.onChange, ChangeAlt);
    }

    private void ChangeMain() {
        ChangeInput(main, alt, true, ref keyMain);
    }

    private void ChangeAlt() {
        ChangeInput(alt, main, false, ref keyAlt);
    }

    private void ChangeInput(UIInput first, UIInput second, bool isMain, ref KeyCode? key) {

        if (first.value == string.Empty) {
            //This is necessary for canceling the selection of a blank box
            return;
        }
        else if (first.value == second.value) {
            first.label.text = string.Empty;
            first.value = string.Empty;
            //Do not change the key value
        }
        else {
            // The key comes from KeyManager.GetKeyDown, not from the typed text; a null key's
            // ToString gives an empty string.
            key = KeyManager.GetKeyDown();

            if ((first.label.text != key.ToString())) {
                first.label.text = key.ToString();
                first.value = key.ToString();
            }
        }

        // The parent update is deferred to the end of the frame, after focus has been removed.
        StartCoroutine(ResetPanel());
        first.RemoveFocus();
    }

    private IEnumerator ResetPanel() {
        yield return new WaitForEndOfFrame();
        GetComponentInParent<KeyBindingsPanel>().UpdateEntries(this);
    }

    public bool Equals(KeyBindingEntry entry) {
        // Only the label text is compared, so two rows with different keys but the same label are
        // equal; a null argument throws.
        return this.txt.text == entry.txt.text;
    }

}
