/*
 * A mutable pair that links a tag text to a function key name.
 */
namespace TagFlo
{
    public class TagSetButton
    {
        private string functionKey;
        private string text;

        public TagSetButton(string t, string f)
        {
            text = t;
            functionKey = f;
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string FunctionKey
        {
            get { return functionKey; }
            set { functionKey = value; }
        }
    }
}
