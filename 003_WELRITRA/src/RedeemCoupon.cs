/*
 * Redeems typed codes that add or remove items. EnterCode can first decode the text from base64,
 * also deciphering it when encrypt is set, and expects "item,amount,type". After a confirmation
 * popup it changes the inventory and counts the code as used; any other input shows popup 46. The
 * inspector button builds such a code from itemWanted and amountWanted and copies it to the
 * clipboard.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using System.Text;
using NaughtyAttributes;

public class RedeemCoupon : MonoBehaviour
{
    public TMP_InputField inputField;
    public Button enterButton;
    public bool requireBase64String;

    public bool encrypt = false;

    [Header("For WELRITRA to generate codes")]
    public ItemType itemWanted;
    public int amountWanted;
    private void Start()
    {
        Singleton<InputFieldManager>.instance.AddInputField(inputField);
        enterButton.onClick.AddListener(EnterCode);
    }

    [Button]
    private void GetEncryptedString()
    {
        // Example: amount 5 and item value 12 give the plain text "item,5,12", which GetEncrypted
        // then encodes.
        GUIUtility.systemCopyBuffer = GetEncrypted($"item,{amountWanted},{(int)itemWanted}");
    }
    

    [Button]
    public void EnterCode()
    {
        bool feedBackResponse = false;

        string text = inputField.text;  
        if (requireBase64String)
        {
            // GetDecrypted returns null on any failure, and the null check below treats that as an
            // invalid code.
            text = GetDecrypted(inputField.text);
        }

        // The length check makes Substring(0, 4) safe and requires more text after the prefix.
        if (text != null && text.Length > 5)
        {
            if (text.Substring(0, 4) == "item")
            {
                string[] singleCodeSplit = text.Split(',');


                // At least three comma-separated fields are needed; any extra fields are ignored.
                if (singleCodeSplit.Length >= 2 + 1)
                {
                    try
                    {
                        int itemAmtToGain = int.Parse(singleCodeSplit[1]);
                        // Enum.Parse accepts either a numeric string or a member name; a bad
                        // amount or type throws, is logged, and leads to the error popup.
                        ItemType reward = ((ItemType)Enum.Parse(typeof(ItemType), singleCodeSplit[2]));

                        PopupBox.instance.OpenPopup((itemAmtToGain > 0 ? "+" : "") + itemAmtToGain.ToString() + " " + Item.GetNameAndSprite(reward) + "?", "", LoadGeneralStrings.GetKey("Yes"), LoadGeneralStrings.GetKey("No"), "", 1, () => {

                            // A negative amount removes its absolute value, so "-3" removes three;
                            // zero also takes the remove branch, with 0.
                            if (itemAmtToGain > 0)
                            {
                                Inventory.instance.AddItem(reward, itemAmtToGain, true);

                            } else
                            {
                                Inventory.instance.RemoveItem(reward, Mathf.Abs(itemAmtToGain), true);
                            }

                            // The used-codes counter grows only when the popup's callback runs.
                            Game.current.codesUsed++;

                        });
                        // Set as soon as the confirmation popup opens, so the error popup is
                        // skipped even if the player then declines.
                        feedBackResponse = true;

                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }

                }
            }

        }


        if (!feedBackResponse)
        {
            PopupBox.instance.OpenPopup(46, null, null, null);
        }
    }

    public string GetEncrypted(string normalString)
    {
        string s =  Convert.ToBase64String(Encoding.UTF8.GetBytes(normalString));
        if (encrypt)
        {
            return StringCipher.Encrypt(s, "<cipher-passphrase>");
        } else
        {
            return s;
        }
    }

    public string GetDecrypted(string encryptedString)
    {
        try
        {
            string s = encryptedString;
            if (encrypt)
            {
                s = StringCipher.Decrypt(encryptedString, "<cipher-passphrase>");
            }

            return Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }
        catch (Exception)
        {
            return null;
        }
    }
}
