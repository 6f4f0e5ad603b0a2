namespace TagFlo
{
    using System;
    using System.Collections.Generic;
    using System.Data.Objects;
    using System.Data.EntityClient;
    
    public partial class PhotoDBEntities : ObjectContext
    {
        /// <summary>
        /// When true, the New() factories assign the next number from the shared counter; when
        /// false, the caller must set the key itself.
        /// </summary>
        public static bool ShouldGenerateID = true;

        public static PhotoDBEntities CreateContext()
        {
            return new PhotoDBEntities();
        }

        #region Cache

        /// <summary>
        /// Holds the last key issued per entity type. It is seeded from the database maximum on
        /// first use, so rows inserted by another process after that are not seen. The dictionary
        /// also serves as the lock object in New().
        /// </summary>
        public static Dictionary<Type, int> _primaryKeysCache =
            new Dictionary<Type, int>();

        #endregion

        #region Constructors
    
        /// <summary>
        /// Initializes a new PhotoDBEntities object using the connection string found in the 'PhotoDBEntities' section of the application configuration file.
        /// </summary>
        public PhotoDBEntities() : base("name=PhotoDBEntities", "PhotoDBEntities")
        {
            // Every constructor calls this partial hook; it does nothing unless another part of
            // the class implements it.
            OnContextCreated();
        }

        /// <summary>
        /// Initialize a new PhotoDBEntities object.
        /// </summary>
        public PhotoDBEntities(string connectionString) : base(connectionString, "PhotoDBEntities")
        {
            OnContextCreated();
        }

        /// <summary>
        /// Initialize a new PhotoDBEntities object.
        /// </summary>
        public PhotoDBEntities(EntityConnection connection) : base(connection, "PhotoDBEntities")
        {
            OnContextCreated();
        }

        #endregion
        #region Partial Methods
    
        /// <summary>
        /// Without an implementation, the compiler removes this declaration and all calls to it.
        /// </summary>
        partial void OnContextCreated();
    
        #endregion
    
        #region ObjectSet Properties
    
        /// <summary>
        /// Each ObjectQuery is created on first access and reused for the life of this context.
        /// </summary>
        public ObjectQuery<Path> Paths
        {
            get
            {
                if ((_Paths == null))
                {
                    _Paths = base.CreateQuery<Path>("[Paths]");
                }
                return _Paths;
            }
        }
        private ObjectQuery<Path> _Paths;
    
        public ObjectQuery<Photo> Photos
        {
            get
            {
                if ((_Photos == null))
                {
                    _Photos = base.CreateQuery<Photo>("[Photos]");
                }
                return _Photos;
            }
        }
        private ObjectQuery<Photo> _Photos;
    
        public ObjectQuery<PhotoSet> PhotoSets
        {
            get
            {
                if ((_PhotoSets == null))
                {
                    _PhotoSets = base.CreateQuery<PhotoSet>("[PhotoSets]");
                }
                return _PhotoSets;
            }
        }
        private ObjectQuery<PhotoSet> _PhotoSets;
    
        public ObjectQuery<SmartSetFilter> SmartSetFilters
        {
            get
            {
                if ((_SmartSetFilters == null))
                {
                    _SmartSetFilters = base.CreateQuery<SmartSetFilter>("[SmartSetFilters]");
                }
                return _SmartSetFilters;
            }
        }
        private ObjectQuery<SmartSetFilter> _SmartSetFilters;
    
        public ObjectQuery<SmartSet> SmartSets
        {
            get
            {
                if ((_SmartSets == null))
                {
                    _SmartSets = base.CreateQuery<SmartSet>("[SmartSets]");
                }
                return _SmartSets;
            }
        }
        private ObjectQuery<SmartSet> _SmartSets;
    
        public ObjectQuery<Tag> Tags
        {
            get
            {
                if ((_Tags == null))
                {
                    _Tags = base.CreateQuery<Tag>("[Tags]");
                }
                return _Tags;
            }
        }
        private ObjectQuery<Tag> _Tags;
    
        public ObjectQuery<TagSet> TagSets
        {
            get
            {
                if ((_TagSets == null))
                {
                    _TagSets = base.CreateQuery<TagSet>("[TagSets]");
                }
                return _TagSets;
            }
        }
        private ObjectQuery<TagSet> _TagSets;

        #endregion
        #region AddTo Methods
    
        /// <summary>
        /// Method for adding a new object to the Paths EntitySet.
        /// </summary>
        public void AddToPaths(Path path)
        {
            // The entity set name must match the container's set name, or AddObject fails at
            // runtime.
            base.AddObject("Paths", path);
        }

        /// <summary>
        /// Method for adding a new object to the Photos EntitySet.
        /// </summary>
        public void AddToPhotos(Photo photo)
        {
            // Adding only attaches the entity to this context; nothing is written until
            // SaveChanges.
            base.AddObject("Photos", photo);
        }

        /// <summary>
        /// Method for adding a new object to the PhotoSets EntitySet.
        /// </summary>
        public void AddToPhotoSets(PhotoSet photoSet)
        {
            base.AddObject("PhotoSets", photoSet);
        }

        /// <summary>
        /// Method for adding a new object to the SmartSetFilters EntitySet.
        /// </summary>
        public void AddToSmartSetFilters(SmartSetFilter smartSetFilter)
        {
            base.AddObject("SmartSetFilters", smartSetFilter);
        }

        /// <summary>
        /// Method for adding a new object to the SmartSets EntitySet.
        /// </summary>
        public void AddToSmartSets(SmartSet smartSet)
        {
            base.AddObject("SmartSets", smartSet);
        }

        /// <summary>
        /// Method for adding a new object to the Tags EntitySet.
        /// </summary>
        public void AddToTags(Tag tag)
        {
            base.AddObject("Tags", tag);
        }

        /// <summary>
        /// Method for adding a new object to the TagSets EntitySet.
        /// </summary>
        public void AddToTagSets(TagSet tagSet)
        {
            base.AddObject("TagSets", tagSet);
        }

        #endregion
    }
}
