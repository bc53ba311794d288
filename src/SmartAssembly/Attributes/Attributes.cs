using System;

namespace SmartAssembly.Attributes
{
    /// <summary>
    /// By applying this custom attribute in your code you tell SmartAssembly not to rename the types, methods, fields or properties it adorns about. 
    /// For instance, if an assembly is exposed to other applications and some of its properties are supposed to be called by those applications (through reflection) you can exclude the properties from obfuscation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class DoNotObfuscateAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to rename the types, methods, fields or properties it adorns about. 
        /// For instance, if an assembly is exposed to other applications and some of its properties are supposed to be called by those applications (through reflection) you can exclude the properties from obfuscation.
        /// </summary>
        public DoNotObfuscateAttribute()
        { }
    }	// DoNotObfuscate

    /// <summary>
    /// By applying this custom attribute in your code you tell SmartAssembly not to rename the types it adorns about. 
    /// For instance, if an assembly is exposed to other applications and some of its properties are supposed to be called by those applications (through reflection) you can exclude the properties from obfuscation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotObfuscateTypeAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to rename the types it adorns about. 
        /// For instance, if an assembly is exposed to other applications and some of its properties are supposed to be called by those applications (through reflection) you can exclude the properties from obfuscation.
        /// </summary>
        public DoNotObfuscateTypeAttribute()
        { }
    }	// DoNotObfuscateType

    /// <summary>
    /// Keep Rule attribute,
    /// Class | Struct | Constructor | Method | Property | Field | Event | Interface | Parameter scope,
    /// Prevents members to be pruned from build.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    internal sealed class DoNotPruneAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to prune types when building obfuscated assembly. 
        /// </summary>
        public DoNotPruneAttribute()
        { }
    } // DoNotPrune

    /// <summary>
    /// Keep Rule attribute,
    /// Class | Struct | Enum | Interface scope,
    /// Prevents type to be pruned from build.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotPruneTypeAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to prune types when building obfuscated assembly.  
        /// </summary>
        public DoNotPruneTypeAttribute()
        { }
    }	// DoNotPruneType

    /// <summary>
    /// Keep Rule attribute,
    /// Class | Struct | Enum | Interface scope,
    /// Prevents types to be sealed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class DoNotSealTypeAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to seal types in your application to avoid loss of performance. 
        /// </summary>
        public DoNotSealTypeAttribute()
        { }
    }	// DoNotSealType

    /// <summary>
    /// Automatics Error Reporting Tool attribute,
    /// Method scope,
    /// Adds error reporting tool handling mechanism to the particular method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly to display exception report tool on the unhandled exception in the particular method.
        /// </summary>
        public ReportExceptionAttribute()
        { }
    }	// ReportException

    /// <summary>
    /// Control Flow Obfuscation attribute,
    /// Class | Struct | Constructor | Method scope,
    /// Control flow obfuscation applies to the particular member, nested members are obfuscated as well (until other rule found).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ObfuscateControlFlowAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly to protect your methods using control flow obfuscation.
        /// </summary>
        public ObfuscateControlFlowAttribute()
        { }
    }	// ObfuscateControlFlow

    /// <summary>
    /// Control Flow Obfuscation attribute,
    /// Class | Struct | Constructor | Method scope,
    /// Use this attribute to switch off control flow obfuscation for the specified (or nested - if declared on the containing type) methods.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotObfuscateControlFlowAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to use control flow obfuscation.
        /// </summary>
        public DoNotObfuscateControlFlowAttribute()
        { }
    }	// DoNotObfuscateControlFlow

    /// <summary>
    /// Elements Renaming Attribute,
    /// Class | Struct | Enum | Method | Field | Interface scope,
    /// Renames the adorned element to the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Interface)]
    internal sealed class ObfuscateToAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newName">Custom name of the element in the obfuscated code after the obfuscation</param>
        public ObfuscateToAttribute(string newName)
        { }
    } // ObfuscateTo

    /// <summary>
    /// Namespace Renaming Attribute,
    /// Class | Struct | Enum | Interface scope,
    /// Renames nested element namespace.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
    internal sealed class ObfuscateNamespaceToAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="newName">Custom name of the element in the obfuscated code after the obfuscation</param>
        public ObfuscateNamespaceToAttribute(string newName)
        { }
    }	// ObfuscateNamespaceTo

    /// <summary>
    /// String Encoding attribute,
    /// Assembly | Module | Class | Struct | Constructor | Method scope,
    /// Disables strings encoding based on the scope adorned. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class DoNotEncodeStringsAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to encode strings in the source code.
        /// </summary>
        public DoNotEncodeStringsAttribute()
        { }
    }	// DoNotEncodeStrings

    /// <summary>
    /// String Encoding attribute,
    /// Class | Struct | Constructor | Method scope,
    /// Enables strings encoding for the adorned methods only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class EncodeStringsAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly to encode strings in the source code.
        /// </summary>
        public EncodeStringsAttribute()
        { }
    }	// EncodeStrings

    /// <summary>
    /// Proxy Member References Attribute,
    /// Assembly | Module | Class | Struct | Constructor | Method scope,
    /// Disables proxy member references creation for members for the proper types, assembly or module.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
        /// <summary>
        /// By applying this custom attribute in your code you tell SmartAssembly not to create proxy for particular type.
        /// </summary>
        public ExcludeFromMemberRefsProxyAttribute()
        { }
    }	// ExcludeFromMemberRefsProxy
} // SmartAssembly.Attributes
