using System.Collections.ObjectModel;

namespace TagFlo
{
    /// <summary>
    /// An observable list of tag buttons, with an Add overload that builds each button from its
    /// text and key.
    /// </summary>
    public class TagSetList : ObservableCollection<TagSetButton>
    {
        public TagSetList()
        {
        }
        public void Add(string text, string functionKey)
        {
            Add(new TagSetButton(text, functionKey));
        }
        
    }
}
