using System;

namespace Saves
{
    /// <summary>
    /// Everything the game stores between launches: money, the animals and the feeders' values.
    /// </summary>
    [Serializable]
    public class SaveCell
    {
        public float currency;
        public SaveObject[] saveObjects = new SaveObject[0];
        public float[] eatPointsValues = new float[0];
    }
}
