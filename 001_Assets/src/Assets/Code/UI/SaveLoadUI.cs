/*
 * Fills a scroll list with one row per save folder, either for saving or for loading, and routes
 * row clicks through confirmation dialogs to LoadSave. SetupSaveUI and SetupLoadUI each clear the
 * previous rows first. They then sort the save folders so that the one whose "world" file was
 * written most recently comes first, build rows with MakeSaveLoadOption, fill them from the stored
 * world summary with FillOptionData, and schedule a scroll back to the top. Row callbacks capture
 * the folder path and call ClickSaveItem, ClickLoadItem or ClickDeleteItem. A confirmed save or
 * load switches GameState into playing mode, and a confirmed delete also destroys its row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.UI
{
    public class SaveLoadUI : MonoBehaviour
    {
        public GameObject LoadSaveUI;
        public GameObject LoadSaveContent;
        public GameObject ConfirmLoadUI;
        public GameObject ConfirmSaveUI;
        public ScrollRect LoadSaveScrollRect;
        public TextMeshProUGUI LoadSaveTitle;
        public SaveLoadOption saveLoadOptionPrefab;
        public Button closeButton;
        public Confirmation loadConfirmation;
        public Confirmation saveConfirmation;
        public Confirmation deleteConfirmation;
        private void Awake()
        {
            // The close button hands control to the main menu mode instead of hiding this panel
            // itself.
            closeButton.onClick.AddListener(() => { GameState.inst.mainMenuMode.OnClickedClose(); });
        }
        public void ClickLoadItem(string id)
        {
            string pendingLoadId = id;
            // A confirmation is asked only when the main menu was entered from the pause menu;
            // from any other previous state the load happens at once. The "No" branch is empty, so
            // declining changes nothing.
            if (GameState.inst.mainMenuMode.PreviousState == MainMenuMode.State.PauseMenu)
            {
                loadConfirmation.ShowConfirmation(
                    () =>
                    {
                        LoadSave.Load(pendingLoadId);
                        GameState.inst.SetNewMode(GameState.inst.playingMode);
                    },
                    () =>
                    {
                        // No
                    });
            }
            else
            {
                LoadSave.Load(pendingLoadId);
                GameState.inst.SetNewMode(GameState.inst.playingMode);
            }
        }
        public void ClickSaveItem(string id)
        {
            string pendingSaveId = id;
            // Every save onto an existing slot asks for confirmation, unlike the new-save row
            // built in SetupSaveUI, which saves immediately.
            saveConfirmation.ShowConfirmation(
                    () =>
                    {
                        LoadSave.Save(pendingSaveId);
                        GameState.inst.SetNewMode(GameState.inst.playingMode);
                    },
                    () =>
                    {
                        // No
                    });
        }
        public void ClickDeleteItem(string id, SaveLoadOption option)
        {
            string pendingDeleteId = id;
            deleteConfirmation.ShowConfirmation(
                    () =>
                    {
                        LoadSave.Delete(pendingDeleteId);
                        // Only the row for the deleted save is removed; the rest of the list is
                        // not rebuilt.
                        Destroy(option.gameObject);
                    },
                    () =>
                    {
                        // No
                    });
        }
        public void SetupSaveUI()
        {
            ClearOldOptions();
            LoadSaveTitle.text = I2.Loc.ScriptLocalization.Save;
            {
                // The first row is the new-save entry, filled from the live game (current time,
                // total workers, focused resources, current year) instead of from a summary file.
                SaveLoadOption option = MakeSaveLoadOption();
                // It passes an empty id to LoadSave.Save and skips the confirmation dialog.
                option.OnClick(() => { LoadSave.Save(string.Empty); GameState.inst.SetNewMode(GameState.inst.playingMode); });
                option.SetTitle(I2.Loc.ScriptLocalization.SaveLoadUIMakeNewSave);
                option.SetDate(DateTime.Now);
                option.SetPopulation(Player.inst.TotalWorkers());
                option.SetResources(Player.inst.FocusedResources);
                option.SetYear(Player.inst.CurrYear);
                option.SetIsAutosave(false);
            }
            // sort the save paths, put most recent at top of the list
            List<string> savePaths = new List<string>();
            savePaths.AddRange(LoadSave.GetSavePaths());
            // Sorts in descending order of each folder's "world" file write time. The comparator
            // returns 1 when A is older, so a save written at 10:05 sorts ahead of one written at
            // 09:30; equal times compare as 0.
            savePaths.Sort((pathA, pathB) =>
            {
                DateTime dateA = File.GetLastWriteTime(pathA + "/world");
                DateTime dateB = File.GetLastWriteTime(pathB + "/world");
                if (dateA == dateB)
                {
                    return 0;
                }
                else if (dateA < dateB)
                {
                    return 1;
                }
                return -1;
            }
            );
            for (int i = 0; i < savePaths.Count; i++)
            {
                string path = savePaths[i];
                // auto save file can't be overwritten
                if (path.Contains(LoadSave.autosaveBaseId))
                {
                    continue;
                }
                SaveLoadOption option = MakeSaveLoadOption();
                // The cover PNG is loaded into a texture for each row; ClearOldOptions destroys
                // that texture when the list is rebuilt.
                option.SetImage(Util.LoadPNG(savePaths[i] + "/cover"));                
                option.OnClick(() =>
                {
                    // path is a per-iteration local, so each lambda captures its own folder and
                    // not the final loop value.
                    ClickSaveItem(path);
                });
                option.OnDelete(() => { ClickDeleteItem(path, option); });
                FillOptionData(path, ref option);
            }
            // Scheduled through Invoke with zero delay instead of being called inline, after all
            // rows have been added.
            Invoke("SetScrollToTop", 0f);
        }
        public void SetupLoadUI()
        {
            ClearOldOptions();
            LoadSaveTitle.text = I2.Loc.ScriptLocalization.Load;

            // sort the save paths, put most recent at top of the list
            List<string> savePaths = new List<string>();
            savePaths.AddRange(LoadSave.GetSavePaths());
            savePaths.Sort((pathA, pathB) => 
                {
                    DateTime dateA = File.GetLastWriteTime(pathA + "/world");
                    DateTime dateB = File.GetLastWriteTime(pathB + "/world");
                    if (dateA == dateB)
                    {
                        return 0;
                    }
                    else if (dateA < dateB)
                    {
                        return 1;
                    }
                    return -1;
                }
            );

            GameObject loadSaveOption = Resources.Load("LoadSaveOption") as GameObject;
            for (int i = 0; i < savePaths.Count; i++)
            {
                string path = savePaths[i];
                string filepath = path + "/world";
                SaveLoadOption option = MakeSaveLoadOption();
                option.SetImage(Util.LoadPNG(path + "/cover"));

                // The id keeps the leading slash: for a path ending in "saves/city1" it is
                // "/city1". Load uses this id, while delete receives the full path.
                string id = path.Substring(path.LastIndexOf("/"));

                // Load rows hook the Button directly instead of going through OnClick, and
                // ClickLoadItem receives the trimmed id.
                option.GetComponent<Button>().onClick.AddListener(() =>{ ClickLoadItem(id); });
                option.OnDelete(() => { ClickDeleteItem(path, option); });
                FillOptionData(path, ref option);
            }
            Invoke("SetScrollToTop", 0f);
        }
        public void SetScrollToTop()
        {
            LoadSaveScrollRect.verticalNormalizedPosition = 1;
        }
        public SaveLoadOption MakeSaveLoadOption()
        {
            SaveLoadOption option = Instantiate(saveLoadOptionPrefab.gameObject).GetComponent<SaveLoadOption>();
            // worldPositionStays false keeps the prefab's local values, so the content object's
            // layout places the row.
            option.transform.SetParent(LoadSaveContent.transform, false);
            return option;
        }
        public void FillOptionData(string path, ref SaveLoadOption option)
        {
            // Every displayed field comes from the summary data stored in the folder; the stored
            // date is converted to local time for display.
            LoadSave.WorldSummaryData data = LoadSave.LoadWorldSummaryData(path);
            option.SetTitle(data.CityName);
            option.SetYear(data.Year);
            option.SetPopulation(data.Population);
            option.SetResources(data.Resources);
            option.SetDate(data.Date.ToLocalTime());
            // Autosave rows are recognised only by the autosave base id appearing in the path.
            option.SetIsAutosave(path.Contains(LoadSave.autosaveBaseId));
            option.SetPath(path);
        }
        public void ClearOldOptions()
        {
            // Destroy is deferred to the end of the frame, so childCount and child indices stay
            // stable while this loop runs.
            for (int i = 0; i < LoadSaveContent.transform.childCount; i++)
            {
                SaveLoadOption option = LoadSaveContent.transform.GetChild(i).gameObject.GetComponent<SaveLoadOption>();
                // dispose of the image we loaded
                Destroy(option.coverImage.texture);
                Destroy(option.gameObject);
            }
        }
    }
}
