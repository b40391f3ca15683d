/*
 * Holds a static array of parsed JSON nodes and two private helpers: one reads a whole text file
 * into one string, the other parses a string with SimpleJSON.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;

public class MapHandler : MonoBehaviour
{

    public static JSONNode[] jsonMapList;
    TextAsset[] currentLevelList;
    TextAsset mytxtData;

    string[] currentLevelListText;
    string mytxtDataText;

    // Use this for initialization
    void Start()
    {
        

    }
    private string readTextFile(string file_path)
    {
        StreamReader inp_stm = new StreamReader(file_path);
        string input = string.Empty;
        string inResult = string.Empty;
        // Line breaks are dropped because each line is appended directly, so a file with lines "a"
        // and "b" yields "ab".
        while (!inp_stm.EndOfStream)
        {
            input = inp_stm.ReadLine();
            inResult += input;
        }
        inp_stm.Close();
        return inResult;
    }
    

    JSONNode ProcessInboundData(string data)
    {
        return JSON.Parse(data);
    }

}
