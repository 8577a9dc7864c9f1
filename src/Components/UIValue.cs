namespace renvedex
{
    /// <summary>
    /// A value associated with a validator object
    /// </summary>
    /// <typeparam name="T"></typeparam>
    class UIValue<T>: IValidator
    {
        #region Variables and constructors
        T _defaultValue;
        IValidator _validator;

        /// <summary>
        /// Initilizes value and validator
        /// </summary>
        public UIValue(T defaultValue, IValidator validator)
        {
            // The validator is stored as given; if it is null, both Validate overloads throw.
            _defaultValue = defaultValue;
            _validator = validator;
        }
        #endregion

        /// <summary>
        /// The value itself  
        /// </summary>
        public T DefaultValue
        {
            get { return _defaultValue; }
        }


        #region IValidator Members

        /// <summary>
        /// See IValidator
        /// </summary>
        public bool Validate()
        {
            // Validation is delegated wholly to the wrapped validator; the stored value itself
            // takes no part in the result.
            return _validator.Validate();
        }

        /// <summary>
        /// See IValidator
        /// </summary>
        public bool Validate(IValidationLog log)
        {
            return _validator.Validate(log);
        }

        #endregion
    }
}
