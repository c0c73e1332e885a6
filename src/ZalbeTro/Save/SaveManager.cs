using System.IO;
using System.Xml.Serialization;
using Saves;
using UnityEngine;

namespace ZalbeTro.Save
{
    /// <summary>
    /// Holds the save cell and keeps it in PlayerPrefs as one XML string.
    /// </summary>
    public class SaveManager : MonoSingleton<SaveManager>
    {
        private const string SaveKey = "saveCell";
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(SaveCell));

        public SaveCell saveCell;
        public bool isLoaded;

        /// <summary>
        /// isLoaded tells whether a saved cell was found; without one the cell starts new.
        /// </summary>
        public void LoadData()
        {
            isLoaded = PlayerPrefs.HasKey(SaveKey);
            if (isLoaded)
            {
                using (var reader = new StringReader(PlayerPrefs.GetString(SaveKey)))
                {
                    saveCell = (SaveCell)serializer.Deserialize(reader);
                }
            }
            else
            {
                saveCell = new SaveCell();
            }
        }

        public void SaveData()
        {
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, saveCell);
                PlayerPrefs.SetString(SaveKey, writer.ToString());
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Wipes every pref, not only the save cell.
        /// </summary>
        public void DeleteSaves()
        {
            PlayerPrefs.DeleteAll();
            saveCell = new SaveCell();
            isLoaded = false;
        }
    }
}
