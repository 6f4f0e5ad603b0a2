using System;
using System.Collections.Generic;
using System.Linq;

[assembly: global::System.Data.Objects.DataClasses.EdmSchemaAttribute()]
#region EDM Relationship Metadata

[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("PhotoDBModel", "FK_Photos_Paths", "Paths", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(global::TagFlo.Path), "Photos", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.Photo))]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("PhotoDBModel", "FK__Paths__0000000000000404", "Paths", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(global::TagFlo.Path), "Paths1", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.Path))]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("PhotoDBModel", "FK_SmartSetFilters_SmartSets", "SmartSets", global::System.Data.Metadata.Edm.RelationshipMultiplicity.ZeroOrOne, typeof(global::TagFlo.SmartSet), "SmartSetFilters", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.SmartSetFilter))]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("PhotoDBModel", "PhotoSetPhoto_Mappings", "PhotoSets", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.PhotoSet), "Photos", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.Photo))]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("PhotoDBModel", "PhotoTag_Mappings", "Photos", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.Photo), "Tags", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.Tag))]
[assembly: global::System.Data.Objects.DataClasses.EdmRelationshipAttribute("PhotoDBModel", "TagSetTag_Mappings", "TagSets", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.TagSet), "Tags", global::System.Data.Metadata.Edm.RelationshipMultiplicity.Many, typeof(global::TagFlo.Tag))]

#endregion

namespace TagFlo
{
    #region Contexts
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    public partial class PhotoDBEntities : global::System.Data.Objects.ObjectContext
    {
        
    }

    #endregion
    #region Entities
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PhotoDBModel", Name="Photo")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class Photo : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new Photo object.
        /// </summary>
        public static Photo New()
        {
            Photo photo = new Photo();

            if (PhotoDBEntities.ShouldGenerateID)
            {
                // enters critical region here for simple locking
                Dictionary<Type, int> _cache;

                lock (_cache = PhotoDBEntities._primaryKeysCache)
                {
                    int primaryKey = 0;

                    if (!PhotoDBEntities._primaryKeysCache.TryGetValue(typeof(Photo), out primaryKey))
                    {
                        using (TagFlo.PhotoDBEntities context = new TagFlo.PhotoDBEntities())
                        {
                            primaryKey = (from p in context.Photos
                                          select p.PhotoID).Any() ? (from p in context.Photos
                                                                     select p.PhotoID).Max() : 0;
                        }
                    }

                    primaryKey++;

                    PhotoDBEntities._primaryKeysCache[typeof(Photo)] = primaryKey;

                    photo.PhotoID = primaryKey;
                }
            }

            return photo;
        }

        public static Photo CreatePhoto(string filename, string fullFilename, int photoID)
        {
            Photo photo = new Photo();
            photo.Filename = filename;
            photo.FullFilename = fullFilename;
            photo.PhotoID = photoID;
            return photo;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        public string Filename
        {
            get
            {
                return this._Filename;
            }
            set
            {
                this.ReportPropertyChanging("Filename");
                this._Filename = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("Filename");
            }
        }
        private string _Filename;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public string Comment
        {
            get
            {
                return this._Comment;
            }
            set
            {
                this.ReportPropertyChanging("Comment");
                this._Comment = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Comment");
            }
        }
        private string _Comment;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<global::System.Int16> Rating
        {
            get
            {
                return this._Rating;
            }
            set
            {
                this.ReportPropertyChanging("Rating");
                this._Rating = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Rating");
            }
        }
        private global::System.Nullable<global::System.Int16> _Rating;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public string Subject
        {
            get
            {
                return this._Subject;
            }
            set
            {
                this.ReportPropertyChanging("Subject");
                this._Subject = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Subject");
            }
        }
        private string _Subject;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public string Title
        {
            get
            {
                return this._Title;
            }
            set
            {
                this.ReportPropertyChanging("Title");
                this._Title = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Title");
            }
        }
        private string _Title;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> Width
        {
            get
            {
                return this._Width;
            }
            set
            {
                this.ReportPropertyChanging("Width");
                this._Width = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Width");
            }
        }
        private global::System.Nullable<int> _Width;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> Height
        {
            get
            {
                return this._Height;
            }
            set
            {
                this.ReportPropertyChanging("Height");
                this._Height = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("Height");
            }
        }
        private global::System.Nullable<int> _Height;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> VerticalResolution
        {
            get
            {
                return this._VerticalResolution;
            }
            set
            {
                this.ReportPropertyChanging("VerticalResolution");
                this._VerticalResolution = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("VerticalResolution");
            }
        }
        private global::System.Nullable<int> _VerticalResolution;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> HorizontalResolution
        {
            get
            {
                return this._HorizontalResolution;
            }
            set
            {
                this.ReportPropertyChanging("HorizontalResolution");
                this._HorizontalResolution = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("HorizontalResolution");
            }
        }
        private global::System.Nullable<int> _HorizontalResolution;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public string CameraManufacturer
        {
            get
            {
                return this._CameraManufacturer;
            }
            set
            {
                this.ReportPropertyChanging("CameraManufacturer");
                this._CameraManufacturer = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CameraManufacturer");
            }
        }
        private string _CameraManufacturer;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public string CameraModel
        {
            get
            {
                return this._CameraModel;
            }
            set
            {
                this.ReportPropertyChanging("CameraModel");
                this._CameraModel = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("CameraModel");
            }
        }
        private string _CameraModel;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> ExposureTime
        {
            get
            {
                return this._ExposureTime;
            }
            set
            {
                this.ReportPropertyChanging("ExposureTime");
                this._ExposureTime = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExposureTime");
            }
        }
        private global::System.Nullable<int> _ExposureTime;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> ExposureCompensation
        {
            get
            {
                return this._ExposureCompensation;
            }
            set
            {
                this.ReportPropertyChanging("ExposureCompensation");
                this._ExposureCompensation = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExposureCompensation");
            }
        }
        private global::System.Nullable<int> _ExposureCompensation;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> ExposureMode
        {
            get
            {
                return this._ExposureMode;
            }
            set
            {
                this.ReportPropertyChanging("ExposureMode");
                this._ExposureMode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("ExposureMode");
            }
        }
        private global::System.Nullable<int> _ExposureMode;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> LensAperture
        {
            get
            {
                return this._LensAperture;
            }
            set
            {
                this.ReportPropertyChanging("LensAperture");
                this._LensAperture = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("LensAperture");
            }
        }
        private global::System.Nullable<int> _LensAperture;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> FocalLength
        {
            get
            {
                return this._FocalLength;
            }
            set
            {
                this.ReportPropertyChanging("FocalLength");
                this._FocalLength = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("FocalLength");
            }
        }
        private global::System.Nullable<int> _FocalLength;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> WhiteBalanceMode
        {
            get
            {
                return this._WhiteBalanceMode;
            }
            set
            {
                this.ReportPropertyChanging("WhiteBalanceMode");
                this._WhiteBalanceMode = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("WhiteBalanceMode");
            }
        }
        private global::System.Nullable<int> _WhiteBalanceMode;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<bool> FlashFired
        {
            get
            {
                return this._FlashFired;
            }
            set
            {
                this.ReportPropertyChanging("FlashFired");
                this._FlashFired = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("FlashFired");
            }
        }
        private global::System.Nullable<bool> _FlashFired;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<int> IsoSpeed
        {
            get
            {
                return this._IsoSpeed;
            }
            set
            {
                this.ReportPropertyChanging("IsoSpeed");
                this._IsoSpeed = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("IsoSpeed");
            }
        }
        private global::System.Nullable<int> _IsoSpeed;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<global::System.DateTime> DateTaken
        {
            get
            {
                return this._DateTaken;
            }
            set
            {
                this.ReportPropertyChanging("DateTaken");
                this._DateTaken = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateTaken");
            }
        }
        private global::System.Nullable<global::System.DateTime> _DateTaken;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public global::System.Nullable<global::System.DateTime> DateModified
        {
            get
            {
                return this._DateModified;
            }
            set
            {
                this.ReportPropertyChanging("DateModified");
                this._DateModified = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("DateModified");
            }
        }
        private global::System.Nullable<global::System.DateTime> _DateModified;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        public string FullFilename
        {
            get
            {
                return this._FullFilename;
            }
            set
            {
                this.ReportPropertyChanging("FullFilename");
                this._FullFilename = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("FullFilename");
            }
        }
        private string _FullFilename;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute()]
        public byte[] Thumbnail
        {
            get
            {
                return global::System.Data.Objects.DataClasses.StructuralObject.GetValidValue(this._Thumbnail);
            }
            set
            {
                this.ReportPropertyChanging("Thumbnail");
                this._Thumbnail = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true);
                this.ReportPropertyChanged("Thumbnail");
            }
        }
        private byte[] _Thumbnail;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int PhotoID
        {
            get
            {
                return this._PhotoID;
            }
            set
            {
                this.ReportPropertyChanging("PhotoID");
                this._PhotoID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PhotoID");
            }
        }
        private int _PhotoID;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "FK_Photos_Paths", "Paths")]
        public global::TagFlo.Path Paths
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<global::TagFlo.Path>("PhotoDBModel.FK_Photos_Paths", "Paths").Value;
            }
            set
            {
                ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<global::TagFlo.Path>("PhotoDBModel.FK_Photos_Paths", "Paths").Value = value;
            }
        }
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public global::System.Data.Objects.DataClasses.EntityReference<global::TagFlo.Path> PathsReference
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedReference<global::TagFlo.Path>("PhotoDBModel.FK_Photos_Paths", "Paths");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedReference<global::TagFlo.Path>("PhotoDBModel.FK_Photos_Paths", "Paths", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "PhotoSetPhoto_Mappings", "PhotoSets")]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::TagFlo.PhotoSet> PhotoSets
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<global::TagFlo.PhotoSet>("PhotoDBModel.PhotoSetPhoto_Mappings", "PhotoSets");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<global::TagFlo.PhotoSet>("PhotoDBModel.PhotoSetPhoto_Mappings", "PhotoSets", value);
                }
            }
        }
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "PhotoTag_Mappings", "Tags")]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::TagFlo.Tag> Tags
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<global::TagFlo.Tag>("PhotoDBModel.PhotoTag_Mappings", "Tags");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<global::TagFlo.Tag>("PhotoDBModel.PhotoTag_Mappings", "Tags", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PhotoDBModel", Name="PhotoSet")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class PhotoSet : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new PhotoSet object.
        /// </summary>
        public static PhotoSet New()
        {
            PhotoSet photoSet = new PhotoSet();

            if (PhotoDBEntities.ShouldGenerateID)
            {
                // enters critical region here for simple locking
                Dictionary<Type, int> _cache;

                lock (_cache = PhotoDBEntities._primaryKeysCache)
                {
                    int primaryKey = 0;

                    if (!PhotoDBEntities._primaryKeysCache.TryGetValue(typeof(PhotoSet), out primaryKey))
                    {
                        using (TagFlo.PhotoDBEntities context = new TagFlo.PhotoDBEntities())
                        {
                            primaryKey = (from p in context.PhotoSets
                                          select p.PhotoSetID).Any() ? (from p in context.PhotoSets
                                                                     select p.PhotoSetID).Max() : 0;
                        }
                    }

                    primaryKey++;

                    PhotoDBEntities._primaryKeysCache[typeof(PhotoSet)] = primaryKey;

                    photoSet.PhotoSetID = primaryKey;
                }
            }

            return photoSet;
        }

        public static PhotoSet CreatePhotoSet(string photoSetName, int photoSetID)
        {
            PhotoSet photoSet = new PhotoSet();
            photoSet.PhotoSetName = photoSetName;
            photoSet.PhotoSetID = photoSetID;
            return photoSet;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        public string PhotoSetName
        {
            get
            {
                return this._PhotoSetName;
            }
            set
            {
                this.ReportPropertyChanging("PhotoSetName");
                this._PhotoSetName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("PhotoSetName");
            }
        }
        private string _PhotoSetName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int PhotoSetID
        {
            get
            {
                return this._PhotoSetID;
            }
            set
            {
                this.ReportPropertyChanging("PhotoSetID");
                this._PhotoSetID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("PhotoSetID");
            }
        }
        private int _PhotoSetID;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "PhotoSetPhoto_Mappings", "Photos")]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::TagFlo.Photo> Photos
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<global::TagFlo.Photo>("PhotoDBModel.PhotoSetPhoto_Mappings", "Photos");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<global::TagFlo.Photo>("PhotoDBModel.PhotoSetPhoto_Mappings", "Photos", value);
                }
            }
        }

        #endregion
    }
    
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="PhotoDBModel", Name="SmartSet")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public partial class SmartSet : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new SmartSet object.
        /// </summary>
        public static SmartSet New()
        {
            SmartSet smartSet = new SmartSet();

            if (PhotoDBEntities.ShouldGenerateID)
            {
                // enters critical region here for simple locking
                Dictionary<Type, int> _cache;

                lock (_cache = PhotoDBEntities._primaryKeysCache)
                {
                    int primaryKey = 0;

                    if (!PhotoDBEntities._primaryKeysCache.TryGetValue(typeof(SmartSet), out primaryKey))
                    {
                        using (TagFlo.PhotoDBEntities context = new TagFlo.PhotoDBEntities())
                        {
                            primaryKey = (from p in context.SmartSets
                                          select p.SmartSetID).Any() ? (from p in context.SmartSets
                                                                     select p.SmartSetID).Max() : 0;
                        }
                    }

                    primaryKey++;

                    PhotoDBEntities._primaryKeysCache[typeof(SmartSet)] = primaryKey;

                    smartSet.SmartSetID = primaryKey;
                }
            }

            return smartSet;
        }

        public static SmartSet CreateSmartSet(string smartSetName, int smartSetID)
        {
            SmartSet smartSet = new SmartSet();
            smartSet.SmartSetName = smartSetName;
            smartSet.SmartSetID = smartSetID;
            return smartSet;
        }
        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(IsNullable=false)]
        public string SmartSetName
        {
            get
            {
                return this._SmartSetName;
            }
            set
            {
                this.ReportPropertyChanging("SmartSetName");
                this._SmartSetName = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false);
                this.ReportPropertyChanged("SmartSetName");
            }
        }
        private string _SmartSetName;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        public int SmartSetID
        {
            get
            {
                return this._SmartSetID;
            }
            set
            {
                this.ReportPropertyChanging("SmartSetID");
                this._SmartSetID = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value);
                this.ReportPropertyChanged("SmartSetID");
            }
        }
        private int _SmartSetID;

        #endregion
        #region Navigation Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        [global::System.Xml.Serialization.SoapIgnoreAttribute()]
        [global::System.Data.Objects.DataClasses.EdmRelationshipNavigationPropertyAttribute("PhotoDBModel", "FK_SmartSetFilters_SmartSets", "SmartSetFilters")]
        public global::System.Data.Objects.DataClasses.EntityCollection<global::TagFlo.SmartSetFilter> SmartSetFilters
        {
            get
            {
                return ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.GetRelatedCollection<global::TagFlo.SmartSetFilter>("PhotoDBModel.FK_SmartSetFilters_SmartSets", "SmartSetFilters");
            }
            set
            {
                if ((value != null))
                {
                    ((global::System.Data.Objects.DataClasses.IEntityWithRelationships)(this)).RelationshipManager.InitializeRelatedCollection<global::TagFlo.SmartSetFilter>("PhotoDBModel.FK_SmartSetFilters_SmartSets", "SmartSetFilters", value);
                }
            }
        }

        #endregion
    }

    #endregion
    
}
