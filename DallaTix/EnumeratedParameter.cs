using System;
using System.Text.RegularExpressions;

namespace DallaTix
{
    /// <summary>
    /// Specifies the basic attributes of a parameter used in printer language control code.
    /// </summary>
    public class EnumeratedParameter : IParameter
    {
        /// <summary>
        /// Store some user info,not used by base class
        /// </summary>
        private object _tag;
        /// <summary>
        /// Stores the current value.
        /// </summary>
        private string _value = "";
        /// <summary>
        /// Indicates whether the parameter is active or not.
        /// </summary>
        private bool _enabled = true;
        
        /// <summary>
        /// Indicates whether the parameter had been changed since it was created
        /// or its changed status was last reset.
        /// </summary>
        private bool _changed = false;

        /// <summary>
        /// Stores the parameter display name.
        /// </summary>
        private string _displayName = "";
        /// <summary>
        /// Stores the default value for this parameter.
        /// </summary>
        private string _defaultValue = "";
        /// <summary>
        /// Used for field function,record the field name
        /// </summary>
        private string _fieldName = "";
        /// <summary>
        /// Stores the display full path.
        /// </summary>
        private string _displayFullPath = "";
        /// <summary>
        /// Indicates whether the Change event is currently being raised.
        /// </summary>
        private bool _eventFired = false;
        /// <summary>
        /// Stores the enumerated values
        /// </summary>
        private string[] _enumeratedValues;
        /// <summary>
        /// Stores the Field enumerated values
        /// </summary>
        private string[] _enumeratedFieldValues;
        //Stores the feed positions
        private string[] _positions;
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public EnumeratedParameter()
        {
            // DefaultValue is still "" here unless a subclass overrides it.
            if (IsValid(DefaultValue))
                _value = DefaultValue;
        }
        /// <summary>
        /// Initializes a new instance of the EnumeratedParameter class.
        /// </summary>
        /// <param name="expression">The default expression for a parameter.</param>
        public EnumeratedParameter(string expression)
        {
            // Bypasses IsValid and the Change event, and leaves Changed false.
            _value = expression;

            //Note: This constructor doesnot support validation and the default value.
            //May be used only for field expressions.
        }
        /// <summary>
        /// Initializes a new instance of the EnumeratedParameter class.
        /// </summary>
        /// <param name="defaultValue">Specify the default value.</param>
        /// <param name="expression">The default expression for a parameter.</param>
        /// <param name="enumeratedValues">Stores the enumerated values.</param>
        /// <param name="displayName">Specify the parameter display name..</param>
        /// <param name="fieldName">Specify the field name.</param>
        /// <param name="enumeratedFieldValues">Stores the Field enumerated values.</param>
        /// <param name="positions">Stores the feed positions.</param>
        /// <param name="displayFullPath">Specify the display full path.</param>
        public EnumeratedParameter(string defaultValue, string expression, string[] enumeratedValues, string displayName,
            string fieldName, string[] enumeratedFieldValues, string[] positions,string displayFullPath)
        {
            _displayName = displayName;
            // Goes through the setter, so validation runs and Change may fire before the remaining
            // fields are set.
            Value = expression;
            DefaultValue = defaultValue;
            EnumeratedValues = enumeratedValues;
            _fieldName = fieldName;
            EnumeratedFieldValues = enumeratedFieldValues;
            Positions = positions;
            DisplayFullPath = displayFullPath;
        }

        //---------------------------------------------------------------------
        //IParameter Members
        #region IParameter Members
        /// <summary>
        /// Gets a copy of the expression property.
        /// </summary>
        /// <returns>The value as a string type.</returns>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Assigning an equal string raises no event and leaves Changed as it is; a null
                // value throws here.
                if (this._value.Equals(value))
                    return;

                if (IsValid(value))
                {
                    // Reentrancy guard: a handler that sets Value again stores the new value and
                    // marks Changed, but Change is not raised a second time.
                    if (!_eventFired)
                    {
                        this._eventFired = true;
                        this._changed = true;
                        this._value = value;
                        OnChange();
                        // If a handler throws, this flag stays true and later sets no longer raise
                        // Change.
                        this._eventFired = false;
                    }
                    else
                    {
                        this._value = value;
                        this._changed = true;
                    }
                }
                else
                {
                    // Any value rejected by IsValid throws, so check IsValid first when input may
                    // be bad.
                    throw new ArgumentException(
                        string.Format(" ('{0}'){1}.", value, this.GetType().Name));
                }
            }
        }
        /// <summary>
        /// Raises the Change event.
        /// </summary>
        public virtual void OnChange()
        {
            if (Change != null)
                Change(this, new ParameterEventArgs(this));
        }

        /// <summary>
        /// Event that gets fired when this parameter changes.
        /// </summary>
        public event ParameterEventHandler Change;
        
        /// <summary>
        /// Determines if the specified value can be assigned to the Expression
        /// property of this parmeter.
        /// </summary>
        /// <param name="expression">The value to be examined.</param>
        /// <returns>true if the value provided is allowed; otherwise false if
        /// the value will cause an exception to be thrown.</returns>    
        public virtual bool IsValid(string expression)
        {
            // An empty pattern accepts every string; the match is a search, so a pattern needs ^
            // and $ to cover the whole string.
            if (ValidateExp.Length != 0)
            {
                //Regular exp validate
                Match validate = Regex.Match(expression, ValidateExp);
                return validate.Success;
            }
            return true;
        }
        #endregion

        //---------------------------------------------------------------------
        //IParameterExt Members

        #region IParameterExt Members
        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        /// <returns>The default value.</returns>
        /// <remarks>Derived classes may use a field, literal or generate the value.</remarks>
        public virtual string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                _defaultValue = value;
            }
        }
        /// <summary>
        /// For field functions, gets or sets the field name specified by this parameter.
        /// </summary>
        public virtual string FieldName
        {
            get
            {
                return _fieldName;
            }
            set
            {
                _fieldName = value;
            }
        }

        /// <summary>
        /// Gets or sets the display full path.
        /// </summary>
        public virtual string DisplayFullPath
        {
            get { return _displayFullPath; }
            set { _displayFullPath = value; }
        }

        /// <summary>
        /// Gets a regular expression describing the set of characters which may 
        /// be a member of the set of characters assigned to the Expression property.
        /// </summary>
        /// <remarks>Derived classes should override this property, the default method
        /// will accept all characters.</remarks>
        public virtual string ValidateExp
        {
            get
            {
                return "";
            }
        }
        #endregion

        /// <summary>
        /// Determines if the object passed is valid to be assigned this parameter.
        /// </summary>
        /// <param name="obj">Parameters assigned must be a string.</param>
        /// <returns>true if valid, false if an exception will be thrown.</returns>
        public virtual bool IsValid(object obj)
        {
            // Rejects null and anything that is not a string.
            return (obj is string && IsValid((string)obj));
        }

        /// <summary>
        /// Return the expression for use as a field expression.
        /// </summary>
        /// <returns>string containing the expression.</returns>
        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Accepts a field expression and parses it.
        /// </summary>
        /// <param name="expression">The expression to accept.</param>
        public virtual void FromString(string expression)
        {
            Value = expression;
        }

        /// <summary>
        /// Assigns the expression property to the DefaultValue.
        /// </summary>
        public virtual void SetDefault()
        {
            // Throws if DefaultValue fails validation; does nothing when Value already equals it.
            Value = DefaultValue;
        }

        //---------------------------------------------------------------------
        //Other Functions
        #region Other Functions
        /// <summary>
        /// Store some user info, not used by base class
        /// </summary>
        public object Tag
        {
            get { return this._tag; }
            set { this._tag = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the parameter is active.
        /// </summary>
        /// <remarks>
        /// Used by derived classes that support conditional execution
        /// based on state.
        /// for ex. (conditional print if expression meets criteria)
        /// </remarks>
        public bool Active
        {
            get { return this._enabled; }
            set { this._enabled = value; }
        }
        
        /// <summary>
        /// Gets a value indicating if the parameter changed from its default.
        /// </summary>
        /// <remarks>
        /// Only after this parameter's value is changed will the parameter state be set to true.
        /// </remarks>
        public bool Changed
        {
            get
            {
                return this._changed;
            }
        }

        /// <summary>
        /// Resets the parameter's Changed status explicitly.
        /// </summary>
        public void ResetChangedStatus()
        {
            // Changed stays true from the first accepted change until this call, even if the value
            // is later set back.
            _changed = false;
        }

        /// <summary>
        /// Gets a value indicating if the parameter is protected. If true,
        /// the user may not change its value.
        /// </summary>
        public virtual bool Protected
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a value indicating if the value can be removed from the printer Setting.
        /// </summary>
        public virtual bool ReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a description of the parameter for use that can be
        /// displayed to the user.
        /// </summary>
        public virtual string Description
        {
            get
            {
                return "EnumerationParameterBase_DescriptionString";
            }
        }

        /// <summary>
        /// Gets or sets the enumerated values.
        /// </summary>
        public virtual string[] EnumeratedValues
        {
            get
            {
                return _enumeratedValues;
            }
            set
            {
                _enumeratedValues = value;
            }
        }

        /// <summary>
        /// Gets or sets the enumerated field values strings.
        /// </summary>
        public virtual string[] EnumeratedFieldValues
        {
            get
            {
                return _enumeratedFieldValues;
            }
            set
            {
                _enumeratedFieldValues = value;
            }
        }

        /// <summary>
        /// Gets or sets the feed positions strings.
        /// </summary>
        public virtual string[] Positions
        {
            get
            {
                return _positions;
            }
            set
            {
                _positions = value;
            }
        }
        /// <summary>
        /// Gets or sets the parameter's display name.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }
        #endregion
    }
}
