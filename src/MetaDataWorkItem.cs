/*
 * Holds an id, a metadata name and an untyped value, set once in the constructor and afterwards
 * only readable through the properties.
 */
namespace TagFlo
{
    class MetaDataWorkItem
    {
        private int _id;
        private string _metaData;
        private object _value;

        public MetaDataWorkItem(int id, string m, object v)
        {
            this._id = id;
            this._metaData = m;
            this._value = v;
        }

        public int ID
        {
            get { return this._id; }
        }

        public string MetaData
        {
            get { return this._metaData; }
        }

        public object Value
        {
            get { return this._value; }
        }
    }
};
