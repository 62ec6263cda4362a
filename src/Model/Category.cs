using System;
using System.Collections.Generic;
using System.Windows.Forms;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.Model {
    /// <summary>
    /// This class specifies the structure of a Category.
    /// It has a tag that defines the label of this category,
    /// the set of child categories (sub-categories) and the 
    /// set of parameters belonging to this category
    /// </summary>
    class Category {
        /// <summary>
        /// The default field values are set again in each constructor. The id and String-id
        /// constructors leave tagComm and idFather as "", and the constructor with a tag does not
        /// set them either.
        /// </summary>
        private string id = "";
        private string tag = "";

        private string tagComm = "";
        /// <summary>
        /// If true this category 
        /// is not directly showed on the PropertyGrid
        /// </summary>
        private bool isRoot = false;

        private string idFather = "";
        /// <summary>
        /// Contains the list of child categories
        /// </summary>
        private List<Category> childCategories;

        /// <summary>
        /// Contains the list of child parameters
        /// </summary>
        private List<Parameter> childParameters;

        /// <summary>
        /// Get/Set unique category's id
        /// </summary>
        public string Id {
            get {
                return id;
            }
            set {
                id = value;
            }
        }

        /// <summary>
        /// Get/Set category's tag
        /// </summary>
        public string Tag {
            get {
                return tag;
            }
            set {
                tag = value;
            }
        }

        /// <summary>
        /// Get/Set where this category is the root and doesn't 
        /// have to be showed on PropertyGrid
        /// </summary>
        public bool IsRoot {
            get {
                return isRoot;
            }
            set {
                isRoot = value;
            }
        } 

        /// <summary>
        /// Get/Set category's list of child categories
        /// </summary>
        public List<Category> ChildCategories {
            get {
                return childCategories;
            }
            set {
                childCategories = value;
            }
        }

        /// <summary>
        /// Get category's list of child parameters
        /// </summary>
        internal List<Parameter> ChildParameters {
            get {
                return childParameters;
            }
            set {
                childParameters = value;
            }
        }
        /// <summary>
        /// get/set id of the parent category
        /// </summary>
        public string IdFather {
            get { return idFather; }
            set { idFather = value; }
        }
        /// <summary>
        /// get/set comment of category
        /// </summary>
        public string TagComm {
            get { return tagComm; }
            set { tagComm = value; }
        }

        public Category() {
            id = string.Empty;
            tag = "";
            isRoot = false;
            childCategories = new List<Category>();
            childParameters = new List<Parameter>();
        }

        public Category(String id) {
            this.id = id;
            tag = "";
            isRoot = false;
            childCategories = new List<Category>();
            childParameters = new List<Parameter>();
        }

        /// <summary>
        /// Category's constructor
        /// </summary>
        /// <param name="id">Id of the category</param>
        /// <param name="tag">Label</param>
        /// <param name="isRoot">True if root category, false otherwise</param>
        public Category(String id, String tag, bool isRoot) {
            this.id = id;
            this.tag = tag;
            this.isRoot = isRoot;
            childCategories = new List<Category>();
            childParameters = new List<Parameter>();
        }

        /// <summary>
        /// Add category c to the child categories
        /// </summary>
        /// <param name="c">Category to be added</param>
        public void AddChildCategory(Category c) {
            // Contains uses reference equality unless Category overrides Equals, so two distinct
            // objects with the same id can both be added.
            if (!childCategories.Contains(c))
                childCategories.Add(c);

        }

        /// <summary>
        /// Add parameter p to the child parameters
        /// </summary>
        /// <param name="p">Parameter to be added</param>
        public void AddChildParameter(Parameter p) {
            if (!ChildParameters.Contains(p))
                ChildParameters.Add(p);
        }

        /// <summary>
        /// Get the label's text of this category
        /// </summary>
        /// <returns>Label's text</returns>
        public string GetDescription() {
            // The tag is used as a resource key, so the text is looked up again on every call and
            // follows the current language.
            return Localize.RM.GetString(tag);
        }

        /// <summary>
        /// Get the comment's text of this category
        /// </summary>
        /// <returns>TagComm's text</returns>
        public string GetComment() {
            return Localize.RM.GetString(tagComm);
        }
    }
}
