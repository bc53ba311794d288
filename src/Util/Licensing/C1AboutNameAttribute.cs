using System;

namespace C1.Util.Licensing
{
    // let's applications distinguish between designed in VS and otherwise added reference
    // in order to serve a different licensing model than the framework core (default called
    // when an assembly such as Microsoft.Vsa.Vb.CodeDom.Extensibility.C1FlexGridDesigner is added)
    [AttributeUsage(AttributeTargets.All,Inherited = false),System.Reflection.Obfuscation(Exclude=true,ApplyToMembers=true)]
    class C1AboutNameAttribute : Attribute
    {
        private string _aboutName;
        public C1AboutNameAttribute(string aboutName)
        {
            this._aboutName = aboutName;
        }

        public string AboutName 
        { 
            get { return this._aboutName; } 
        }
    }
}
