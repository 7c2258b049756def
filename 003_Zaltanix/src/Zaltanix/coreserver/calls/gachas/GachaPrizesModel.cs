using System;

namespace zaltanix.coreserver.calls.gachas
{
    /// <summary>
    /// One prize of a gacha, chest or sale answer: what it is (json) and how many (value).
    /// </summary>
    [Serializable]
    public class GachaPrizesModel
    {
        public string json;
        public int value;
    }
}
