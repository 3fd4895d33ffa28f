/*
 * Builds a numbered list of popup texts in Awake and offers inspector buttons to print it as
 * localization keys or to open test popups. Each entry's index is its position in the list at the
 * moment AddPopup runs. Inserting or removing a call therefore shifts every later index and every
 * key derived from it. PrintPopups walks the list and writes two parallel outputs: one key per
 * line, with the matching text on the same line number of the second output.
 */
using System.Collections.Generic;
using System.IO.Compression;
using NaughtyAttributes;
using UnityEngine;

public class PopupDataDebug : MonoBehaviour
{
	/// <summary>
	/// This list is filled in Awake. Anything set in the inspector stays in front and shifts the
	/// index of every added entry.
	/// </summary>
	public List<PopupData> popupDatas = new();



	void Awake()
	{
		// This is entry 0. Each following call takes the next index, so the thirteenth call below
		// becomes entry 12.
		AddPopup("All unsaved progress will be lost.", "Quit to Desktop?", "Yes", "No");
		// The {0} and {1} slots are stored as literal text; nothing in this class fills them.
		AddPopup("Could not load {0}\n{1}", "Error0001 in LoadLocalizedStrings.cs");
		AddPopup("Localization data failed to load. Try to restart the game and contact the developer on Discord if issue persists.", "Error0002: Preloader.cs Localization Failed");
		AddPopup("Some actions are assigned to the same key. You cannot use the same key for multiple actions.", "Unable to Save", "Back");
		AddPopup("You have unsaved changes. Exit without saving?", "", "Yes", "No");
		AddPopup("Your save string has been copied to your clipboard. You may paste and send the string to @dev_handle on Discord. That's me. Thank you!");
		AddPopup("SaveLoad.cs failed to save/load <color=yellow>{0}</color>.\n\nYour savefile has failed to load because it is no longer compatible with the current version.\n\nIf you'd like to, you can create a ticket or send it directly to me @dev_handle on Discord.", "Error0006: Preloader Save as files failed", "Copy string to Discord", "Cancel");
		AddPopup("A restart is needed for language settings to fully take effect.", "", "Understood");
		AddPopup("A savefile with this name already exists:\n\n{0}\n\nAre you sure you want to replace it?", "Replace save?", "Yes", "No");
		AddPopup("Account created successfully!");
		AddPopup("All unsaved progress will be lost.\nGo back to menu?", "", "Yes", "No");
		AddPopup(@"Are you sure you want to unlearn {0}?", "Unlearn Trait", "Yes", "No");
		AddPopup(@"Delete {0}?", "", "Yes", "No");
		AddPopup("Delete all facilities except decks/bridges and refund 100% of resources (including those inside them)?", "Delete everything?", "Yes", "No");
		AddPopup("Oops, this research is only available on the paid version.", "", "Okay", "Aww");
		AddPopup("Overwrite save file?", "", "Yes", "No");
		AddPopup("Email cannot be blank");
		AddPopup("Password cannot be blank");
		AddPopup("Password must be between 6 to 100 characters long.");
		AddPopup("Play publicly?\nOr privately with friends?", "", "Public Room", "Private Room");
		AddPopup("Uploading, please wait...");
		AddPopup("Saved to cloud successfully!", "Success", "Great");
		AddPopup("Skip cutscene?", "", "Yes", "No");
		AddPopup("This will dismiss the current trader for all players and allow other traders to arrive.", "Dismiss Trader?", "Yes", "No");
		AddPopup("This will override the save file on the cloud.\nAre you sure?", "Confirm Upload?", "Yes", "No");
		AddPopup("Tip: Research continues to run even if you leave the workshop.", "Research Started!", "Okay");
		AddPopup("You don't know how to build a pier yet.\nResearch and unlock the '<color=#00ffff>Pier</color>' at the workshop first!");
		AddPopup("Give\n{0}\n{1}", "Confirm Trade?", "Yes", "No"); 
		AddPopup("We need to reach and fix a lighthouse first!<br>If only there was a lighthouse around here...");
		
		AddPopup("Log in to submit to the leaderboard");
		AddPopup("Invalid Email or Password");
		AddPopup("Unable to connect, are you connected to the internet?\n{0}", "Error 0031", "Back");
		AddPopup("Email address not available.\n{0}", "Error 0032", "Back");
		AddPopup("Invalid password. Password must be between 6 to 100 characters long", "Error 0033", "Back");
		AddPopup("Invalid username. Name must be between 3 to 25 characters long", "Error 0034", "Back");
		AddPopup("Name not Available.", "Error 0035", "Back");
		AddPopup("Your display name is not appropriate. Please try another name.", "Error 0036", "Back");
		AddPopup("Account not found.", "Error 0037", "Back");
		AddPopup("Username has been taken.", "Error 0038", "Back");
		AddPopup("You are now logged in!");
		AddPopup("You have {0} {1}.\nYou need {0} {2} instead.\n\nBuild a {3} to distill {1} into {2}.", "Not enough Water");
		AddPopup("You will not gain further experience or rewards, and progress will not be saved.", "Continue settlement", "Proceed", "Cancel");

		// Things going on with importing saves and what not
		AddPopup("Please take a screenshot and send it to me on forums or on Discord, sorry!", "Error occurred", "Proceed", "Cancel");
		AddPopup("This stop has a route. Unlinking this stop will delete its route.<br>Are you sure?", "", "Yes", "No");
		AddPopup("asdasdasd", "", "Proceed", "Cancel");
		AddPopup("asdasdasd", "", "Proceed", "Cancel");
		AddPopup("asdasdasd", "", "Proceed", "Cancel");



		
		AddPopup("Failed to import: ", "Error occurred", "Proceed", "Cancel");
	}

	/// <summary>
	/// An empty string means a part is absent: PrintPopups skips any field equal to empty, so the
	/// defaults produce no keys for title or buttons.
	/// </summary>
	void AddPopup(string body, string title = "", string btnText0 = "", string btnText1 = "", string btnText2 = "", string[] args = null)
	{
		// The index is read before the Add, so it equals the new entry's position.
		PopupData popupData = new(popupDatas.Count, BtnOptions.PullDefaultValuesSheetTable);
		popupData.body = body;
		popupData.title = title;
		popupData.btnText0 = btnText0;
		popupData.btnText1 = btnText1;
		popupData.btnText2 = btnText2;
		popupDatas.Add(popupData);
	}

	[Button]
	void PrintPopups()
	{
		string keys = "";
		string text = "";
		foreach (var popupData in popupDatas)
		{
			// Zero-padded to three digits, so entry 3 gives "003" and keys such as popup003_title.
			// An index of 1000 or more would print four digits.
			string index = popupData.index.ToString("D3");

			if (popupData.title != "")
			{
				keys += "popup" + index + "_title\n";
				text += popupData.title + "\n";
			}
			if (popupData.body != "")
			{
				keys += "popup" + index + "_body\n";
				// Body line breaks become <br>, so each body stays on one output line and stays
				// aligned with its key. Entry 27, for example, prints as Give<br>{0}<br>{1}.
				text += popupData.body.Replace("\n", "<br>") + "\n";
			}
			// Entry 3 emits title, body and btnText0 keys. Entry 9, which has only a body, emits
			// just popup009_body.
			if (popupData.btnText0 != "")
			{
				keys += "popup" + index + "_btnText0\n";
				text += popupData.btnText0 + "\n";
			}
			if (popupData.btnText1 != "")
			{
				keys += "popup" + index + "_btnText1\n";
				text += popupData.btnText1 + "\n";
			}
			if (popupData.btnText2 != "")
			{
				keys += "popup" + index + "_btnText2\n";
				text += popupData.btnText2 + "\n";
			}
		}
		// Keys and texts are logged as separate messages; line n of one belongs to line n of the
		// other.
		print(keys);
		print(text);
	}

	[Button]
	void Test1()
	{
		// Opens by index only, with no arguments.
		PopupBox.instance.OpenPopup(0);
	}

	[Button]
	void Test2()
	{
		// Two strings, matching the two slots in entry 1's body.
		PopupBox.instance.OpenPopup(1, new[] { "stupid", "dumbo" });
	}
}
