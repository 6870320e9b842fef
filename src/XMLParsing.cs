/*
 * Builds a level from XML on Start. The document comes from a file named "Level1" in the
 * persistent data folder when one exists, and otherwise from the Resources text asset of that
 * name. Each block and pin entry becomes a glass or pin prefab at its integer X, Y position.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class XMLParsing : MonoBehaviour {

	public GameObject glass;
    public GameObject pin;

    string path;
    string fileInfo;
    XmlDocument xmlDoc;
    TextAsset textXml;
    string fileName;

    
    /// <summary>
    /// Set in Awake so the name is ready before Start loads the document.
    /// </summary>
    void Awake () {
        fileName = "Level1";
    }

    void Start()
    {
        loadXMLFromAssest();
        readXml();
    }

    void loadXMLFromAssest()
    {
        xmlDoc = new XmlDocument();
        // With no resolver, external resources that the XML refers to are not fetched.
        xmlDoc.XmlResolver = null;

        if (File.Exists(getPath()))
        {
            xmlDoc.LoadXml(System.IO.File.ReadAllText(getPath()));
        }
        else
        {
            textXml = (TextAsset)Resources.Load(fileName, typeof(TextAsset));

            xmlDoc.LoadXml(textXml.text);
        }


    }

    void readXml()
    {
        foreach (XmlElement item in xmlDoc.SelectNodes("Blocks/block"))
        {
            string name = item.SelectSingleNode("name").InnerText;
            // A non-integer X or Y makes int.Parse throw, so the entries after it are not built.
            int xPos = int.Parse(item.SelectSingleNode("X").InnerText);
            int yPos = int.Parse(item.SelectSingleNode("Y").InnerText);
            
            GenerateBlock(name, xPos, yPos);
        }

        foreach (XmlElement item in xmlDoc.SelectNodes("Blocks/Pins"))
        {
            string name = item.SelectSingleNode("name").InnerText;
            int xPos = int.Parse(item.SelectSingleNode("X").InnerText);
            int yPos = int.Parse(item.SelectSingleNode("Y").InnerText);

            GenerateBlock(name, xPos, yPos);
        }
    }

    void GenerateBlock(string name, int xPosition, int yPosition)
    {
        Vector2 position = new Vector2(xPosition, yPosition);
        // Names other than "Glass" and "Pin" match no branch and create nothing; the comparison is
        // case-sensitive.
        if (name.Equals("Glass"))
        {
            Instantiate(glass, position, Quaternion.identity);
        }
        else if (name.Equals("Pin"))
        {
            Instantiate(pin, position, Quaternion.identity);
        }
    }
    string getPath()
    {
        // Example: fileName "Level1" gives the persistent data path plus "/Level1", with no
        // extension added.
        return Application.persistentDataPath + "/" + fileName;
    }

    string GetiPhoneDocumentsPath()
    {
        // Your game has read+write access to /var/mobile/Applications/XXXXXXXXXXXXXXXXXX/Documents
        // Application.dataPath returns
        // /var/mobile/Applications/XXXXXXXXXXXXXXXXXX/myappname.app/Data
        // Strip "/Data" from path

        string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
        // Strip application name
        path = path.Substring(0, path.LastIndexOf('/'));
        return path + "/Documents";
    }
}
