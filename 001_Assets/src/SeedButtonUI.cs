/*
 * Main-menu seed controls: the input field regenerates the map from a typed seed, and the previous
 * and next buttons walk a history of seeds, inventing a random one when stepping past either end.
 * In creative mode with unsaved map edits, stepping first asks for confirmation. Hotkeys are off
 * while the field is being edited, and the slash key toggles a loop that feeds test seeds through
 * the same entry path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SeedButtonUI : MonoBehaviour {

    /// <summary>
    /// History of visited seeds; currentSeed indexes into it.
    /// </summary>
    List<int> seeds = new List<int>(10);
    public TMP_InputField inputField;
    public Button previousSeed;
    public Button nextSeed;
    public static SeedButtonUI inst;
    int currentSeed;
    public Assets.Code.UI.Confirmation confirm;
    int confirmedSeed;
    /// <summary>
    /// Listeners are attached only by the instance that becomes inst; every enable resets the
    /// history to just the world's current seed.
    /// </summary>
    void OnEnable() {
        if (SeedButtonUI.inst == null) {
            inst = this;
            inputField.onSubmit.AddListener(OnNewSeedEntered);
            inputField.onSelect.AddListener((string val) => { DisableHotkeys(); });
            inputField.onEndEdit.AddListener((string val) => { EnableHotkeys(); });
            previousSeed.onClick.AddListener(OnPreviousSeed);
            nextSeed.onClick.AddListener(OnNextSeed);
        }
        SetSeed(World.inst.seed);
        seeds.Clear();
        seeds.Add(World.inst.seed);
        currentSeed = 0;
    }
    private void ShowConfirm(int next){
        confirmedSeed = next;
        confirm.transform.GetChild(1).GetChild(0).GetComponent<I2.Loc.Localize>().Term = "Creative Mode Edit Changes Lost";
        
        // Confirming jumps to the requested index; cancelling does nothing.
        confirm.ShowConfirmation(() => {
            currentSeed = confirmedSeed;
            MoveToSeed(confirmedSeed);
            confirm.gameObject.SetActive(false);
        }, () => {
        });
    }
    void OnPreviousSeed() {
        if (Player.inst.creativeMode && GameState.inst.mainMenuMode.mapEditUI.GetComponent<MapEdit>().dirty) {
            ShowConfirm(currentSeed - 1);
        } else {
            // Decrementing first lets index -1 reach MoveToSeed, which then prepends a new seed.
            MoveToSeed(--currentSeed);
        }
    }
    void OnNextSeed() {
        if (Player.inst.creativeMode && GameState.inst.mainMenuMode.mapEditUI.GetComponent<MapEdit>().dirty) {
            ShowConfirm(currentSeed + 1);
        } else {
            
            MoveToSeed(++currentSeed);
        }
    }
    /// <summary>
    /// Index -1 prepends a random seed and selects it; an index past the end appends one. With
    /// history [42] at index 0, Next appends a random seed and selects index 1.
    /// </summary>
    void MoveToSeed(int index) {
        if (index == -1) {
            int rand = SRand.Range(1, int.MaxValue);
            seeds.Insert(0, rand);
            currentSeed = 0;
        } else if (index >= seeds.Count) {
            int rand = SRand.Range(1, int.MaxValue);
            seeds.Add(rand);
            currentSeed = seeds.Count - 1;
        }
        GameState.inst.mainMenuMode.OnClickedRegenSeed(seeds[currentSeed]);
    }
    void EnableHotkeys() {
        GameState.inst.AlphaNumericHotkeysEnabled = true;
    }
    void DisableHotkeys() {
        GameState.inst.AlphaNumericHotkeysEnabled = false;
    }
    public void SetSeed(int seed) {
        // The submit handler is detached while the text is replaced; the shown text comes from
        // World.inst.GetTextSeed, not the argument.
        inputField.onSubmit.RemoveListener(OnNewSeedEntered);
        inputField.text = World.inst.GetTextSeed();
        inputField.onSubmit.AddListener(OnNewSeedEntered);
    }
    private void OnNewSeedEntered(string seed) {
        int inputSeed;

        if (int.TryParse(seed, out inputSeed)) {
            GameState.inst.mainMenuMode.OnClickedRegenSeed(inputSeed);
        } else {
            // Try parsing expanded seed format
            if (seed.Length < 3)
                return;

            var mapBias = seed.Substring(0, 1);
            var sizeBias = seed.Substring(1, 1);

            switch(mapBias) {
                case "I":
                    MapSettingsUI.inst.SetMapBias(World.MapBias.Island);
                    break;
                case "L":
                    MapSettingsUI.inst.SetMapBias(World.MapBias.Land);
                    break;
            }

            switch(sizeBias) {
                case "S":
                    MapSettingsUI.inst.SetSizeBias(World.MapSize.Small);
                    break;
                case "M":
                    MapSettingsUI.inst.SetSizeBias(World.MapSize.Medium);
                    break;
                case "L":
                    MapSettingsUI.inst.SetSizeBias(World.MapSize.Large);
                    break;
            }

            // Unknown letters leave that setting as it was; a non-numeric tail still applies the
            // biases but does not regenerate.
            if(int.TryParse(seed.Substring(2, seed.Length - 2), out inputSeed)) {
                GameState.inst.mainMenuMode.OnClickedRegenSeed(inputSeed);
            }
        }
        return;
    }

    private string[] combinations = { "IS", "IM", "IL", "LS", "LM", "LL" };
    private int testSeed = 1;
    private bool testing = false;
    Coroutine testCo;
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Slash)) {
            testing = !testing;
            if (testing) {
                testCo = StartCoroutine(SeedTest());
            } else {
                StopCoroutine(testCo);
            }
        }
    }
    /// <summary>
    /// Tries each bias combination with the current test seed, one per frame, then moves to the
    /// next seed: IS1 through LL1, then IS2.
    /// </summary>
    private IEnumerator SeedTest() {
        while(true) {
            foreach(var comb in combinations) {
                var tSeed = comb + testSeed;
                Debug.Log(tSeed);
                OnNewSeedEntered(tSeed);
                yield return null;
            }
            testSeed++;
        }
    }
}
