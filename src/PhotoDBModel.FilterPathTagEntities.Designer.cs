using System.Linq;

namespace TagFlo
{
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PhotoDBModel", Name="SmartSetFilter")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class SmartSetFilter : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new SmartSetFilter object.
        /// </summary>
        public static SmartSetFilter New()
        {
            SmartSetFilter smartSetFilter = new SmartSetFilter();
            if (global::TagFlo.PhotoDBEntities.ShouldGenerateID)
            {
                int newID;
                lock (PhotoDBEntities._primaryKeysCache)
                {
                    newID = 0;
                    if (!PhotoDBEntities._primaryKeysCache.TryGetValue(typeof(global::TagFlo.SmartSetFilter), out newID))
                    {
                        using (PhotoDBEntities context = new PhotoDBEntities())
                        {
                            newID = context.SmartSetFilters.Any() ? context.SmartSetFilters.Max(p => p.SmartSetFilterID) : 0;
                        }
                    }
                    newID = newID + 1;
                    
                    PhotoDBEntities._primaryKeysCache[typeof(global::TagFlo.SmartSetFilter)] = newID;
                    smartSetFilter.SmartSetFilterID = newID;
                }
            }
            return smartSetFilter;
        }

        /// <summary>
        /// Create a new SmartSetFilter object with its required values.
        /// </summary>
        public static SmartSetFilter CreateSmartSetFilter(string filterType, int smartSetFilterID)
        {
            SmartSetFilter smartSetFilter = new SmartSetFilter();
            smartSetFilter.FilterType = filterType;
            smartSetFilter.SmartSetFilterID = smartSetFilterID;
            return smartSetFilter;
        }
        #endregion
        #region Primitive Properties
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        public string FilterType
        {
            get
            {
                return _FilterType;
            }
            set
            {
                this.FilterTypeChanging(value);
                this.ReportPropertyChanging("FilterType");
                _FilterType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FilterType");
                this.FilterTypeChanged();
            }
        }
        private string _FilterType;
        partial void FilterTypeChanging(string value);
        partial void FilterTypeChanged();
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public string ComparisonType
        {
            get
            {
                return _ComparisonType;
            }
            set
            {
                this.ComparisonTypeChanging(value);
                this.ReportPropertyChanging("ComparisonType");
                _ComparisonType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("ComparisonType");
                this.ComparisonTypeChanged();
            }
        }
        private string _ComparisonType;
        partial void ComparisonTypeChanging(string value);
        partial void ComparisonTypeChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FilterValue
        {
            get
            {
                return _FilterValue;
            }
            set
            {
                this.FilterValueChanging(value);
                this.ReportPropertyChanging("FilterValue");
                _FilterValue = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("FilterValue");
                this.FilterValueChanged();
            }
        }
        private string _FilterValue;
        partial void FilterValueChanging(string value);
        partial void FilterValueChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int SmartSetFilterID
        {
            get
            {
                return _SmartSetFilterID;
            }
            set
            {
                this.SmartSetFilterIDChanging(value);
                this.ReportPropertyChanging("SmartSetFilterID");
                _SmartSetFilterID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SmartSetFilterID");
                this.SmartSetFilterIDChanged();
            }
        }
        private int _SmartSetFilterID;
        partial void SmartSetFilterIDChanging(int value);
        partial void SmartSetFilterIDChanged();

        #endregion

        #region Navigation Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "FK_SmartSetFilters_SmartSets", "SmartSets")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public TagFlo.SmartSet SmartSets
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TagFlo.SmartSet>("PhotoDBModel.FK_SmartSetFilters_SmartSets", "SmartSets").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TagFlo.SmartSet>("PhotoDBModel.FK_SmartSetFilters_SmartSets", "SmartSets").Value = value;
            }
        }

        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<TagFlo.SmartSet> SmartSetsReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TagFlo.SmartSet>("PhotoDBModel.FK_SmartSetFilters_SmartSets", "SmartSets");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<TagFlo.SmartSet>("PhotoDBModel.FK_SmartSetFilters_SmartSets", "SmartSets", value);
                }
            }
        }
        #endregion
    }
    
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PhotoDBModel", Name="Path")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class Path : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Path object.
        /// </summary>
        public static Path New()
        {
            Path path = new Path();
            if (global::TagFlo.PhotoDBEntities.ShouldGenerateID)
            {
                int newID;
                lock (PhotoDBEntities._primaryKeysCache)
                {
                    newID = 0;
                    if (!PhotoDBEntities._primaryKeysCache.TryGetValue(typeof(global::TagFlo.Path), out newID))
                    {
                        using (PhotoDBEntities context = new PhotoDBEntities())
                        {
                            newID = context.Paths.Any() ? context.Paths.Max(p => p.PathID) : 0;
                        }
                    }
                    newID = newID + 1;
                    
                    PhotoDBEntities._primaryKeysCache[typeof(global::TagFlo.Path)] = newID;
                    path.PathID = newID;
                }
            }
            return path;
        }

        /// <summary>
        /// Create a new Path object with its required values.
        /// </summary>
        public static Path CreatePath(string fullPath, int pathID)
        {
            Path path = new Path();
            path.FullPath = fullPath;
            path.PathID = pathID;
            return path;
        }
        #endregion
        #region Primitive Properties
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> VolumeID
        {
            get
            {
                return _VolumeID;
            }
            set
            {
                this.VolumeIDChanging(value);
                this.ReportPropertyChanging("VolumeID");
                _VolumeID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("VolumeID");
                this.VolumeIDChanged();
            }
        }
        private global::System.Nullable<int> _VolumeID;
        partial void VolumeIDChanging(global::System.Nullable<int> value);
        partial void VolumeIDChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<byte> IsRoot
        {
            get
            {
                return _IsRoot;
            }
            set
            {
                this.IsRootChanging(value);
                this.ReportPropertyChanging("IsRoot");
                _IsRoot = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsRoot");
                this.IsRootChanged();
            }
        }
        private global::System.Nullable<byte> _IsRoot;
        partial void IsRootChanging(global::System.Nullable<byte> value);
        partial void IsRootChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FullPath
        {
            get
            {
                return _FullPath;
            }
            set
            {
                this.FullPathChanging(value);
                this.ReportPropertyChanging("FullPath");
                _FullPath = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FullPath");
                this.FullPathChanged();
            }
        }
        private string _FullPath;
        partial void FullPathChanging(string value);
        partial void FullPathChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> DateModified
        {
            get
            {
                return _DateModified;
            }
            set
            {
                this.DateModifiedChanging(value);
                this.ReportPropertyChanging("DateModified");
                _DateModified = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateModified");
                this.DateModifiedChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _DateModified;
        partial void DateModifiedChanging(global::System.Nullable<global::System.DateTime> value);
        partial void DateModifiedChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<global::System.DateTime> LastChecked
        {
            get
            {
                return _LastChecked;
            }
            set
            {
                this.LastCheckedChanging(value);
                this.ReportPropertyChanging("LastChecked");
                _LastChecked = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LastChecked");
                this.LastCheckedChanged();
            }
        }
        private global::System.Nullable<global::System.DateTime> _LastChecked;
        partial void LastCheckedChanging(global::System.Nullable<global::System.DateTime> value);
        partial void LastCheckedChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int PathID
        {
            get
            {
                return _PathID;
            }
            set
            {
                this.PathIDChanging(value);
                this.ReportPropertyChanging("PathID");
                _PathID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PathID");
                this.PathIDChanged();
            }
        }
        private int _PathID;
        partial void PathIDChanging(int value);
        partial void PathIDChanged();

        #endregion

        #region Navigation Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "FK__Paths__0000000000000404", "Paths1")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<TagFlo.Path> Paths
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<TagFlo.Path>("PhotoDBModel.FK__Paths__0000000000000404", "Paths1");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<TagFlo.Path>("PhotoDBModel.FK__Paths__0000000000000404", "Paths1", value);
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "FK__Paths__0000000000000404", "Paths")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public TagFlo.Path Parent
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TagFlo.Path>("PhotoDBModel.FK__Paths__0000000000000404", "Paths").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TagFlo.Path>("PhotoDBModel.FK__Paths__0000000000000404", "Paths").Value = value;
            }
        }

        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Data.Objects.DataClasses.EntityReference<TagFlo.Path> ParentReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedReference<TagFlo.Path>("PhotoDBModel.FK__Paths__0000000000000404", "Paths");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedReference<TagFlo.Path>("PhotoDBModel.FK__Paths__0000000000000404", "Paths", value);
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "FK_Photos_Paths", "Photos")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<TagFlo.Photo> Photos
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<TagFlo.Photo>("PhotoDBModel.FK_Photos_Paths", "Photos");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<TagFlo.Photo>("PhotoDBModel.FK_Photos_Paths", "Photos", value);
                }
            }
        }

        #endregion
    }
    
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PhotoDBModel", Name="Tag")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class Tag : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Tag object.
        /// </summary>
        public static Tag New()
        {
            Tag tag = new Tag();
            if (global::TagFlo.PhotoDBEntities.ShouldGenerateID)
            {
                int newID;
                lock (PhotoDBEntities._primaryKeysCache)
                {
                    newID = 0;
                    if (!PhotoDBEntities._primaryKeysCache.TryGetValue(typeof(global::TagFlo.Tag), out newID))
                    {
                        using (PhotoDBEntities context = new PhotoDBEntities())
                        {
                            newID = context.Tags.Any() ? context.Tags.Max(p => p.TagID) : 0;
                        }
                    }
                    newID = newID + 1;
                    
                    PhotoDBEntities._primaryKeysCache[typeof(global::TagFlo.Tag)] = newID;
                    tag.TagID = newID;
                }
            }
            return tag;
        }

        /// <summary>
        /// Create a new Tag object with its required values.
        /// </summary>
        public static Tag CreateTag(string tagName, int tagID)
        {
            Tag tag = new Tag();
            tag.TagName = tagName;
            tag.TagID = tagID;
            return tag;
        }
        #endregion
        #region Primitive Properties
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> ParentTagID
        {
            get
            {
                return _ParentTagID;
            }
            set
            {
                this.ParentTagIDChanging(value);
                this.ReportPropertyChanging("ParentTagID");
                _ParentTagID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ParentTagID");
                this.ParentTagIDChanged();
            }
        }
        private global::System.Nullable<int> _ParentTagID;
        partial void ParentTagIDChanging(global::System.Nullable<int> value);
        partial void ParentTagIDChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<short> TagType
        {
            get
            {
                return _TagType;
            }
            set
            {
                this.TagTypeChanging(value);
                this.ReportPropertyChanging("TagType");
                _TagType = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("TagType");
                this.TagTypeChanged();
            }
        }
        private global::System.Nullable<short> _TagType;
        partial void TagTypeChanging(global::System.Nullable<short> value);
        partial void TagTypeChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TagName
        {
            get
            {
                return _TagName;
            }
            set
            {
                this.TagNameChanging(value);
                this.ReportPropertyChanging("TagName");
                _TagName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("TagName");
                this.TagNameChanged();
            }
        }
        private string _TagName;
        partial void TagNameChanging(string value);
        partial void TagNameChanged();
        
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TagID
        {
            get
            {
                return _TagID;
            }
            set
            {
                this.TagIDChanging(value);
                this.ReportPropertyChanging("TagID");
                _TagID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("TagID");
                this.TagIDChanged();
            }
        }
        private int _TagID;
        partial void TagIDChanging(int value);
        partial void TagIDChanged();

        /// <summary>
        /// The tag's name, which is what a tree item showing the tag gives as its header text.
        /// </summary>
        public override string ToString()
        {
            return TagName;
        }

        #endregion

        #region Navigation Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "PhotoTag_Mappings", "Photos")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<TagFlo.Photo> Photos
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<TagFlo.Photo>("PhotoDBModel.PhotoTag_Mappings", "Photos");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<TagFlo.Photo>("PhotoDBModel.PhotoTag_Mappings", "Photos", value);
                }
            }
        }
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "TagSetTag_Mappings", "TagSets")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<TagFlo.TagSet> TagSets
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<TagFlo.TagSet>("PhotoDBModel.TagSetTag_Mappings", "TagSets");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<TagFlo.TagSet>("PhotoDBModel.TagSetTag_Mappings", "TagSets", value);
                }
            }
        }

        #endregion
    }
    
    [global::System.Serializable()]
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PhotoDBModel", Name="TagSet")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    public partial class TagSet : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new TagSet object.
        /// </summary>
        public static TagSet New()
        {
            TagSet tagSet = new TagSet();
            if (global::TagFlo.PhotoDBEntities.ShouldGenerateID)
            {
                int newID;
                lock (PhotoDBEntities._primaryKeysCache)
                {
                    newID = 0;
                    if (!PhotoDBEntities._primaryKeysCache.TryGetValue(typeof(global::TagFlo.TagSet), out newID))
                    {
                        using (PhotoDBEntities context = new PhotoDBEntities())
                        {
                            newID = context.TagSets.Any() ? context.TagSets.Max(p => p.TagSetID) : 0;
                        }
                    }
                    newID = newID + 1;
                    
                    PhotoDBEntities._primaryKeysCache[typeof(global::TagFlo.TagSet)] = newID;
                    tagSet.TagSetID = newID;
                }
            }
            return tagSet;
        }

        /// <summary>
        /// Create a new TagSet object with its required values.
        /// </summary>
        public static TagSet CreateTagSet(int tagSetID)
        {
            TagSet tagSet = new TagSet();
            tagSet.TagSetID = tagSetID;
            return tagSet;
        }
        #endregion
        #region Primitive Properties
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public string TagSetName
        {
            get
            {
                return _TagSetName;
            }
            set
            {
                this.TagSetNameChanging(value);
                this.ReportPropertyChanging("TagSetName");
                _TagSetName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("TagSetName");
                this.TagSetNameChanged();
            }
        }
        private string _TagSetName;
        partial void TagSetNameChanging(string value);
        partial void TagSetNameChanged();
        
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int TagSetID
        {
            get
            {
                return _TagSetID;
            }
            set
            {
                this.TagSetIDChanging(value);
                this.ReportPropertyChanging("TagSetID");
                _TagSetID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("TagSetID");
                this.TagSetIDChanged();
            }
        }
        private int _TagSetID;
        partial void TagSetIDChanging(int value);
        partial void TagSetIDChanged();

        #endregion

        #region Navigation Properties
    
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "TagSetTag_Mappings", "Tags")]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        public global::System.Data.Objects.DataClasses.EntityCollection<TagFlo.Tag> Tags
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.GetRelatedCollection<TagFlo.Tag>("PhotoDBModel.TagSetTag_Mappings", "Tags");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)this).RelationshipManager.InitializeRelatedCollection<TagFlo.Tag>("PhotoDBModel.TagSetTag_Mappings", "Tags", value);
                }
            }
        }

        #endregion
    }
}
