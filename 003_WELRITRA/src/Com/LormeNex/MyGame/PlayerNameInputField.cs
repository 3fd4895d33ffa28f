using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Photon.Pun;

namespace Com.LormeNex.MyGame
{
    /// <summary>
    /// Player name input field. Let the user input his name.
    /// </summary>
    [RequireComponent(typeof(TMP_InputField))]
    public class PlayerNameInputField : MonoBehaviour
    {
        #region Public Constants

        // Store the PlayerPref Key to avoid typos
        public const string playerNamePrefKey = "PlayerName";

        #endregion

        #region MonoBehaviour CallBacks

        /// <summary>
        /// MonoBehaviour method called on GameObject by Unity during initialization phase.
        /// </summary>
        void Start()
        {
            // RequireComponent guarantees this lookup finds a TMP_InputField, so the listener can
            // be added without a null check.
            TMP_InputField _inputField = this.GetComponent<TMP_InputField>();
            _inputField.onValueChanged.AddListener(SetPlayerName);

            string defaultName = string.Empty;

            // The saved name is loaded into the TMP field, and also into a legacy InputField when
            // one sits on the same object.
            InputField _oldInputField = this.GetComponent<InputField>();
            if (PlayerPrefs.HasKey(playerNamePrefKey))
            {
                defaultName = PlayerPrefs.GetString(playerNamePrefKey);
                _inputField.text = defaultName;
                if (_oldInputField!=null)
                {
                    _oldInputField.text = defaultName;
                }
            }

            // Runs even when nothing was loaded, so the nickname starts out empty in that case.
            PhotonNetwork.NickName = defaultName;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the name of the player, and save it in the PlayerPrefs for future sessions.
        /// </summary>
        /// <param name="value">The name of the Player</param>
        private void SetPlayerName(string value)
        {
            // Empty or null edits are ignored, so clearing the field keeps the last nickname and
            // stored name rather than erasing them.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            PhotonNetwork.NickName = value;

            // Writes on every non-empty keystroke; PlayerPrefs.SetString does not flush to disk by
            // itself.
            PlayerPrefs.SetString(playerNamePrefKey, value);
        }

        #endregion
    }
}
