/*
 * Declares the kinds a user property can be and the keys that say which validation rule applies to
 * a user property field.
 */
using System;
using System.Windows;


namespace SpExec.Property.UI.UserProperty
{
    /// <summary>
    /// The members carry no explicit values, so String is 0 and Enum is 1. Inserting a member
    /// anywhere but the end changes the numbers of the members after it.
    /// </summary>
    public enum UserPropertyType
    {
        String,
        Enum
    }
    
    
    /// <summary>
    /// enumeration for validation constraint keys
    /// </summary>
    public enum UserPropertyValidationKey
    {
        /// <summary>field length must be at least [this] characters</summary>
        MinLength,
        /// <summary>field length must be no more than [this] characters</summary>
        MaxLength,
        /// <summary>email must contain a proper email address</summary>
        EmailSyntax,
        /// <summary>value must match the email address field</summary>
        EmailMatching,
        /// <summary>name must contain non-empty string</summary>
        NameSyntax,
        /// <summary>field must contain non-empty string</summary>
        GenericFieldSyntax,
        /// <summary>password string can contain alpha-num characters and '.' </summary>
        PasswordSyntax,
        /// <summary>password string can contain alpha-num characters and '.' </summary>
        PasswordSyntaxForSpeechProfile,
        /// <summary>Reenter Password must contain a same value as for Password</summary>
        PasswordMatching,
        /// <summary>selected enum item must exist in items collection</summary>
        PseudoEnumItem
    }
}
