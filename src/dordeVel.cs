/*
 * Stores named layouts in GridList.xml, each a list of object names with sprite names. SaveObject
 * loads the file if it exists, appends one object to the layout with the given parent name or to a
 * new layout, and rewrites the whole file; LoadObject reads it back.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("SavedGridObjects")]
public class SavedGridObjects
{
    [XmlArray("Layouts"),XmlArrayItem("Layout")]
    public System.Collections.Generic.List<SavedObject> SavedObject = new System.Collections.Generic.List<SavedObject>();
}
public class SavedObject
{
    [XmlAttribute("name")]
    public string name;
    [XmlArray("Objects"), XmlArrayItem("Object")]
    public System.Collections.Generic.List<SavedObjectProp> SavedObjectProp = new System.Collections.Generic.List<SavedObjectProp>();
}

public class SavedObjectProp
{
    [XmlAttribute("name")]
    public string name;
    public string sprite;
}

public class SaveGrid {



	void Start () {
	
	}
	
	void Update () {
	
	}



    public static void SaveObject(string parentGameObject, string thisGameObject, string image)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SavedGridObjects));
        SavedObjectProp savedProp = new SavedObjectProp();
        SavedObject savedLayout = new SavedObject();
        SavedGridObjects save = new SavedGridObjects();

        if (File.Exists("GridList.xml"))
        {
            save = LoadObject();
            // Layouts are matched by exact name, and a match is reused by reference, so the
            // Contains check below finds it and it is not added twice.
            SavedObject sameLayout = save.SavedObject.Find(layout => layout.name.Equals(parentGameObject));
            if(sameLayout != null)
            {
                Debug.Log("equals");
                savedLayout = sameLayout;
            }
        }
        savedProp.name = thisGameObject;
        savedProp.sprite = image;
        savedLayout.name = parentGameObject;
        // The object is appended without checking for an existing one of the same name, so saving
        // it again adds a second entry.
        savedLayout.SavedObjectProp.Add(savedProp);
        if (!save.SavedObject.Contains(savedLayout))
        {
            save.SavedObject.Add(savedLayout);
        }
        

        using (FileStream writer = new FileStream("GridList.xml", FileMode.Create, FileAccess.Write))
        {
            serializer.Serialize(writer, save);
        }
    }

    public static SavedGridObjects LoadObject()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(SavedGridObjects));
        SavedGridObjects save = new SavedGridObjects();
        // FileMode.Open throws if GridList.xml is missing; the path is relative to the process's
        // working directory.
        using (FileStream reader = new FileStream("GridList.xml", FileMode.Open, FileAccess.Read))
        {
                save = serializer.Deserialize(reader) as SavedGridObjects;
        }
        return save;
    }

}
