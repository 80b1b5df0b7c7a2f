/*
 * Holds one finished run's results as a flat serializable struct, plus a wrapper class whose
 * Records list is the JSON root that GameManager reads and writes.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    [Serializable]
    public struct DeathRecord
    {
        public string Name;
        public int Score;
        public int CollectedItems;
        public string Date;
        public string Time;
        public string DeathSource;
        public string Position;

        public override string ToString()
        {
            return $"{Name} - Score: {Score}";
        }
    }

    [Serializable]
    public class DeathRecords
    {
        public List<DeathRecord> Records;
    }
}
