/*
 * Fills one entry of a save/load list: title, date and time, population, year, a two-column
 * resource summary, cover image and autosave badge. The caller supplies the click and delete
 * actions. Setting a path reveals a hidden button that, after repeated clicks, hands that path to
 * the main menu's SendSave state.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Code.UI
{
	public class SaveLoadOption : MonoBehaviour
	{
		public TextMeshProUGUI title;

		public TextMeshProUGUI date;

		public TextMeshProUGUI time;

		public TextMeshProUGUI population;

		public TextMeshProUGUI year;

		public TextMeshProUGUI resources;

		public TextMeshProUGUI resources2;

		public GameObject autosave;

		public RawImage coverImage;

		public Button clickable;

		public Button deleteButton;

		public Button secretButton;

		private int secretClicks;

		private string path = string.Empty;

		private void Awake()
		{
			if ((bool)secretButton)
			{
				secretButton.onClick.AddListener(OnClickSecretButton);
				secretButton.gameObject.SetActive(value: false);
			}
			secretClicks = 0;
		}

		/// <summary>
		/// Because of the post-increment, the eleventh click is the first to transition, and every
		/// click after it transitions again.
		/// </summary>
		private void OnClickSecretButton()
		{
			if (secretClicks++ >= 10)
			{
				LoadSave.LastLoadDirectory = path;
				GameState.inst.mainMenuMode.TransitionTo(MainMenuMode.State.SendSave);
			}
		}

		public void SetPath(string loadPath)
		{
			if ((bool)secretButton)
			{
				secretButton.gameObject.SetActive(value: true);
			}
			path = loadPath;
		}

		public void SetTitle(string title)
		{
			this.title.text = title;
		}

		public void SetDate(DateTime date)
		{
			time.text = date.ToShortTimeString();
			this.date.text = date.ToShortDateString();
		}

		public void SetPopulation(int population)
		{
			this.population.SetText(ScriptLocalization.SaveLoadCitizens, population);
		}

		public void SetYear(int year)
		{
			this.year.SetText(ScriptLocalization.SaveLoadYear, year);
		}

		public void SetResources(ResourceAmount amount)
		{
			resources.text = string.Empty;
			resources2.text = string.Empty;
			// ToString trims the trailing newline, so the split gives one line per resource with a
			// positive count. With no such resources, it gives a single empty line.
			string[] array = amount.ToString(Environment.NewLine).Split(new string[1] { Environment.NewLine }, StringSplitOptions.None);
			int i;
			// The first four lines go to resources and the rest to resources2; six resource types
			// split into four and two.
			for (i = 0; i < 4 && i < array.Length; i++)
			{
				TextMeshProUGUI textMeshProUGUI = resources;
				textMeshProUGUI.text = textMeshProUGUI.text + array[i] + Environment.NewLine;
			}
			for (; i < array.Length; i++)
			{
				TextMeshProUGUI textMeshProUGUI2 = resources2;
				textMeshProUGUI2.text = textMeshProUGUI2.text + array[i] + Environment.NewLine;
			}
		}

		/// <summary>
		/// Listeners are added, not replaced, so repeated calls stack actions.
		/// </summary>
		public void OnClick(UnityAction action)
		{
			clickable.onClick.AddListener(action);
		}

		public void OnDelete(UnityAction action)
		{
			deleteButton.gameObject.SetActive(value: true);
			deleteButton.onClick.AddListener(action);
		}

		public void SetImage(Texture texture)
		{
			coverImage.texture = texture;
		}

		public void SetIsAutosave(bool show)
		{
			autosave.SetActive(show);
		}
	}
}
