using System;
using System.Collections.Generic;
using System.Windows.Forms;
using calravia.common.GeneralParameters.Internationalization;
using calravia.common.GeneralParameters.Gui.PropGrid;

namespace calravia.common.GeneralParameters.Model {
    /// <summary>
    /// This class specifies an Event, an Event is composed by
    /// a priority, cond operator, origin parameter, target parameter or category,
    /// target value, etc.
    /// </summary>
    class Event {
        #region Enum ConditionOperator
        /// <summary>
        /// This enum specifies all possible kind of condition
        /// </summary>
        public enum ConditionOperator {
            EQ  /// Equals
            , NEQ  /// Not Equals
            , GT  /// Greater than
            , GEQ  /// Greater or Equals
            , LT  /// Less than
            , LEQ  /// Less or Equals
            , NONE /// No conditions
        }
        #endregion
        #region Enum EventType
        /// <summary>
        /// This enum specifies all possible kind of events
        /// </summary>
        public enum EventType {
            ValueEnabledSet  /// Set The value of parameter/category enabled state
            , ValueEnabledSync  /// Synchronize the value of parameter/category enabled state
            , ValueDataSetRow  /// Set the bind data source for a given parameter to a given row of the data table
            , ValueDataSetRowCol  /// Set the bind data source for a given parameter to a given cell of the data table
            , ValueDataSetIndex  /// Set bind data source index for a given parameter to a given value
            , ValueDataClear  /// Clear bind data source for a given parameter
            , ValueVisibleToggle  /// Toggles visibility for a given parameter or category
            , ValueChkBoxSet  /// Set checkbox to a given state for a given parameter/category checkbox
            , ValueDefaultSubCategories  /// Set all sub-categories checkbox to the default value
            , ValueDefaultSubTree  /// Set all sub-categories checkbox to the default value as for ValueDefaultSubCategories
            /// and all the related parameters as well. This event works recursively downward on all the sub-tree of categories/parameters.
            , ValueDefaultSubParameters  /// Set all sub-parameters checkbox to the default value
            , ValueDefaultSubTreeParameters  /// Set all sub-tree parameters checkbox and categories checkbox (all the sub-tree of categories/parameters) to the default value
            , ValueParameterEnable  ///Set all the sub-parameters enabling status.
            
            , Undefined /// Undefined event type
        }
        #endregion
        /// <summary>
        /// if List<origen> contains this value the event occurs everytime that a value is changed
        /// </summary>
        public const string valueUndefined = "^^undefined^^";

        private string id = "";
        /// <summary>
        /// The priority starts at -1, so an event whose priority is never set sorts before any
        /// event with a priority of zero or more.
        /// </summary>
        private int priority = -1;
        private string origin = "";
        private string target = "";
        private Model.EventType type;
        private string conditionValue = valueUndefined;
        private string targetValue = "";
        /// <summary>
        /// condOperator defaults to Undefined, the member with value 0, so an event built without
        /// an operator never fires.
        /// </summary>
        private Model.ConditionOperator condOperator;
        private bool targetLocalize = false;
        private bool onlyOnInit = false;
        /// <summary>
        /// recursive defaults to false here, although the property comment calls recursion the
        /// default.
        /// </summary>
        private bool recursive = false;
        /// <summary>
        /// Get/set the id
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
        /// Get/set the priority
        /// </summary>
        public int Priority {
            get {
                return priority;
            }
            set {
                priority = value;
            }
        }
        /// <summary>
        /// Get/set the origin parameter/category
        /// </summary>
        public string Origin {
            get {
                return origin;
            }
            set {
                origin = value;
            }
        }
        /// <summary>
        /// Get/set the target parameter/category
        /// </summary>
        public string Target {
            get {
                return target;
            }
            set {
                target = value;
            }
        }
        /// <summary>
        /// Get/set the condition operator for this event
        /// </summary>
        internal Model.ConditionOperator CondOperator {
            get {
                return condOperator;
            }
            set {
                condOperator = value;
            }
        }
        /// <summary>
        /// If the cond operator is not equal to NONE, it checks if the origin's value 
        /// match the condition specified.
        /// </summary>
        public string ConditionValue {
            get {
                return conditionValue;
            }
            set {
                conditionValue = value;
            }
        }


        /// <summary>
        /// Get/set the target's value that refers to the type of
        /// event that is being handled. For instance, in a event of
        /// ValueEnabledSet o ValueVisibleToggle type the Target value is false or true.
        /// </summary>
        public string TargetValue {
            get {
                return targetValue;
            }
            set {
                targetValue = value;
            }
        }

        /// <summary>
        /// Get/set if the target value must be localized
        /// </summary>
        public bool TargetLocalize {
            get {
                return targetLocalize;
            }
            set {
                targetLocalize = value;
            }
        }

        /// <summary>
        /// Get/set the type of Event's type
        /// </summary>
        internal Model.EventType Type {
            get {
                return type;
            }
            set {
                type = value;
            }
        }

        /// <summary>
        /// this property is set by the event's model builder
        /// </summary>
        public bool OnlyOnInit {
            get {
                return onlyOnInit;
            }
            set {
                onlyOnInit = value;
            }
        }
        /// <summary>
        /// The recursion on sub-categories is enabled (default) or not.
        /// </summary>
        public bool Recursive {
            get {
                return recursive;
            }
            set {
                recursive = value;
            }
        }

        /// <summary>
        /// Maximum number of cycles to perform event processing. Every time
        /// an event is processed a cycle count is incremented. When maximum
        /// number of cycles is reached, the event processing method terminates.
        /// </summary>
        public static int MaxCycle = 50;
    }
}
