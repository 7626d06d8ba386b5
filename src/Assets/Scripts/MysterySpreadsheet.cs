/*
 * Loads mystery-box reward tables from CSV text assets under Resources into parallel int lists,
 * one set of lists per tier. Start reads the initial table, then the common, uncommon, rare and
 * jackpot tables. LoadNewCommon later replaces the common set with the unlocked table. Within a
 * set, the same index in the type, value, chance and character-ID lists describes one row. Parsing
 * stops at the first row that fails, and the rows added before it are kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class MysterySpreadsheet : MonoBehaviour
{
    /// <summary>
    /// Filled from the initial table. boxChances gets an entry only for rows that have a non-empty
    /// fourth field, so it can be shorter than these three lists.
    /// </summary>
    public List<int> initalObjectType = new List<int>();
    public List<int> initalObjectValue = new List<int>();
    public List<int> initalCharacterIDs = new List<int>();
    public List<int> boxChances = new List<int>();

    public List<int> commonObjectType = new List<int>();
    public List<int> commonObjectValue = new List<int>();
    public List<int> commonObjectChance = new List<int>();
    public List<int> commonCharacterIDs = new List<int>();

    public List<int> uncommonObjectType = new List<int>();
    public List<int> uncommonObjectValue = new List<int>();
    public List<int> uncommonObjectChance = new List<int>();
    public List<int> uncommonCharacterIDs = new List<int>();

    public List<int> rareObjectType = new List<int>();
    public List<int> rareObjectValue = new List<int>();
    public List<int> rareObjectChance = new List<int>();
    public List<int> rareCharacterIDs = new List<int>();

    public List<int> jackPotObjectType = new List<int>();
    public List<int> jackPotObjectValue = new List<int>();
    public List<int> jackPotObjectChance = new List<int>();
    public List<int> jackPotCharacterIDs = new List<int>();

    void Start ()
    {
            // Paths are relative to a Resources folder, and Load returns null when no asset exists
            // at that path.
            TextAsset binAsset = Resources.Load("MysteryBoxes/InitalBoxes", typeof(TextAsset)) as TextAsset;
            LoadSpreadsheetInital(binAsset.text);

            binAsset = Resources.Load("MysteryBoxes/Common", typeof(TextAsset)) as TextAsset;
            LoadSpreadsheetRandom(binAsset.text, commonObjectType, commonObjectValue, commonObjectChance, commonCharacterIDs);

            binAsset = Resources.Load("MysteryBoxes/UnCommon", typeof(TextAsset)) as TextAsset;
            LoadSpreadsheetRandom(binAsset.text, uncommonObjectType, uncommonObjectValue, uncommonObjectChance, uncommonCharacterIDs);

            binAsset = Resources.Load("MysteryBoxes/Rare", typeof(TextAsset)) as TextAsset;
            LoadSpreadsheetRandom(binAsset.text, rareObjectType, rareObjectValue, rareObjectChance, rareCharacterIDs);

            // the jackpot lists are filled from the jackpot table
            TextAsset jackpotAsset = Resources.Load("MysteryBoxes/Jackpot", typeof(TextAsset)) as TextAsset;
            LoadSpreadsheetRandom(jackpotAsset.text, jackPotObjectType, jackPotObjectValue, jackPotObjectChance, jackPotCharacterIDs);
    }

    /// <summary>
    /// The lists are cleared first because LoadSpreadsheetRandom only appends. Without the clear,
    /// the unlocked rows would follow the old common rows.
    /// </summary>
    public void LoadNewCommon ()
    {
        commonObjectType.Clear();
        commonObjectValue.Clear();
        commonObjectChance.Clear();
        commonCharacterIDs.Clear();
        TextAsset binAsset = Resources.Load("MysteryBoxes/CommonUnlocked", typeof(TextAsset)) as TextAsset;
        LoadSpreadsheetRandom(binAsset.text, commonObjectType, commonObjectValue, commonObjectChance, commonCharacterIDs);
    }

    void LoadSpreadsheetInital(string spreadsheetData)
    {
        // Row 0 is skipped as a header. Rows are split only on '\n', so a '\r' left at the end of
        // a row's last field is taken by int.Parse as trailing white space. A trailing empty line
        // makes int.Parse throw, which ends the loop after all real rows have been added.
        string[] lines = spreadsheetData.Split("\n"[0]);
        string splitLine = string.Empty;
        try
        {
            for (int i = 1; i < lines.Length; i++)
            {
                string[] splitField = lines[i].Split(","[0]);
                initalObjectType.Add(int.Parse(splitField[0]));
                initalObjectValue.Add(int.Parse(splitField[1]));
                initalCharacterIDs.Add(int.Parse(splitField[2]));
                // The fourth column is optional; rows without it add no box chance.
                if (splitField.Length > 3 && !splitField[3].Equals(string.Empty) && splitField[3] != null)
                {
                    boxChances.Add(int.Parse(splitField[3]));
                }
            }
        }
        catch
        {
            Debug.Log("Can't Parse Inital Spreadsheet");
        }
    }
    /// <summary>
    /// The column order differs from the initial table: type, chance, value, then character ID. The
    /// rows are appended to the lists the caller passes in.
    /// </summary>
    void LoadSpreadsheetRandom(string spreadsheetData, List<int> objectTypes, List<int> objectValues, List<int> objectChance, List<int> characterIDs)
    {
        string[] lines = spreadsheetData.Split("\n"[0]);
        string splitLine = string.Empty;
        try
        {
            for (int i = 1; i < lines.Length; i++)
            {
                string[] splitField = lines[i].Split(","[0]);

                objectTypes.Add(int.Parse(splitField[0]));
                objectChance.Add(int.Parse(splitField[1]));
                objectValues.Add(int.Parse(splitField[2]));
                characterIDs.Add(int.Parse(splitField[3]));
            }
        }
        catch
        {
            // Any exception, whether from a short row or a non-number, ends parsing of the whole
            // table at that row.
            Debug.Log("Can't Parse Random Spreadsheet");
        }
    }

    void Update()
	{
	}
}
