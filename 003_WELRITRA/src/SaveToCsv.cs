/*
 * On start writes a CSV whose contents depend on fileName. "Dialogs" shows dialogs 0 to 49 through
 * the Dialog singleton and saves each message with its index. "Buildings" saves the type, name and
 * description of each building's data. The output path is the same whatever fileName holds, and
 * any other value leaves just an empty file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveToCsv : MonoBehaviour
{
    public List<string> messages = new List<string>();
    public List<string> buildingTypes = new List<string>();
    public List<string> buildingNames = new List<string>();
    public List<string> buildingDescriptions = new List<string>();

    public string fileName= "Dialogs";
    void Start()
    {

        // Opened before the branch, so the file is created or truncated even when nothing is
        // written.
        StreamWriter writer = new StreamWriter(GetPath());
        if (fileName == "Dialogs")
        {
            for (int i = 0; i < 50; i++)
            {
                // Display fills Dialog.instance.msg as a side effect, and that text is read
                // straight after.
                Dialog.instance.Display(i);
                messages.Add(Dialog.instance.msg);
            }
            writer.WriteLine("Index, Message");
            for (int i = 0; i < messages.Count; i++)
            {
                // Values are written unquoted and joined by plain commas.
                writer.WriteLine(i + "," + messages[i]);
            }

        }
        else if (fileName == "Buildings")
        {
            foreach (var data in BuildingManager.instance.buildingDatas)
            {
                buildingTypes.Add(data.buildingType.ToString());
                buildingNames.Add(data.displayName);
                buildingDescriptions.Add(data.displayDesc);
            }

            writer.WriteLine("BuildingType, Name, Description");
            for (int i = 0; i < buildingTypes.Count; i++)
            {
                writer.WriteLine(buildingTypes[i] + "," + buildingNames[i]+ "," + buildingDescriptions[i]);
            }

        }

        writer.Flush();
        writer.Close();
        print("Saved to " + GetPath());
    }

    private string GetPath()
    {
        // In the editor, Application.dataPath is the project's Assets folder.
        return Application.dataPath + "/Saved_Inventory.csv";
    }
    

}
