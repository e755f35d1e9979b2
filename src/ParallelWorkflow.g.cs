namespace ParallelWorkflow {
    using System;
    using System.Activities;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Xaml;
    using System.Xml;
    using System.IO;
    using XamlStaticHelperNamespace;
    
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ForeachWorkflow : System.Activities.Activity, System.ComponentModel.ISupportInitialize {
        
        private bool _contentLoaded;
        
        private InArgument<System.Collections.Generic.List<double>> _itemList;
        
        public ForeachWorkflow() {
            this.InitializeComponent();
        }

        
        public InArgument<System.Collections.Generic.List<double>> itemList {
            get {
                return this._itemList;
            }
            set {
                this._itemList = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="This method is required to be an instance method.")]
        public void InitializeComponent() {
            if ((this._contentLoaded == true)) {
                return;
            }
            this._contentLoaded = true;
            string resourceName = this.FindResource();
            Stream stream = typeof(ForeachWorkflow).Assembly.GetManifestResourceStream(resourceName);
            XmlReader reader = null;
            XamlReader xamlReader = null;
            XamlObjectWriter objWriter = null;
            try {
                XamlSchemaContext schemaContext = _XamlStaticHelper.SchemaContext;
                reader = XmlReader.Create(stream);
                XamlXmlReaderSettings readerSettings = new XamlXmlReaderSettings();
                readerSettings.LocalAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                readerSettings.AllowProtectedMembersOnRoot = true;
                xamlReader = new XamlXmlReader(reader, schemaContext, readerSettings);
                XamlObjectWriterSettings writerSettings = new XamlObjectWriterSettings();
                writerSettings.RootObjectInstance = this;
                writerSettings.AccessLevel = System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(ForeachWorkflow));
                objWriter = new XamlObjectWriter(schemaContext, writerSettings);
                System.Xaml.XamlServices.Transform(xamlReader, objWriter);
            }
            finally {
                if ((reader != null)) {
                    reader.Dispose();
                }
                if ((xamlReader != null)) {
                    ((IDisposable)(xamlReader)).Dispose();
                }
                if ((objWriter != null)) {
                    ((IDisposable)(objWriter)).Dispose();
                }
            }
        }

        private string FindResource() {
            string[] names = typeof(ForeachWorkflow).Assembly.GetManifestResourceNames();
            for (int i = 0; (i < names.Length); i = (i + 1)) {
                string name = names[i];
                if ((name.Contains(".ForeachWorkflow.g.xaml") || name.Equals("ForeachWorkflow.g.xaml"))) {
                    return name;
                }
            }
            throw new System.InvalidOperationException("Resource not found.");
        }

        void System.ComponentModel.ISupportInitialize.BeginInit() {
        }

        void System.ComponentModel.ISupportInitialize.EndInit() {
            this.InitializeComponent();
        }
    }
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class MultiThreadWorkflow : System.Activities.Activity, System.ComponentModel.ISupportInitialize {
        
        private bool _contentLoaded;
        
        public MultiThreadWorkflow() {
            this.InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="This method is required to be an instance method.")]
        public void InitializeComponent() {
            if ((this._contentLoaded == true)) {
                return;
            }
            this._contentLoaded = true;
            string resourceName = this.FindResource();
            Stream stream = typeof(MultiThreadWorkflow).Assembly.GetManifestResourceStream(resourceName);
            XmlReader reader = null;
            XamlReader xamlReader = null;
            XamlObjectWriter objWriter = null;
            try {
                XamlSchemaContext schemaContext = _XamlStaticHelper.SchemaContext;
                reader = XmlReader.Create(stream);
                XamlXmlReaderSettings readerSettings = new XamlXmlReaderSettings();
                readerSettings.LocalAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                readerSettings.AllowProtectedMembersOnRoot = true;
                xamlReader = new XamlXmlReader(reader, schemaContext, readerSettings);
                XamlObjectWriterSettings writerSettings = new XamlObjectWriterSettings();
                writerSettings.RootObjectInstance = this;
                writerSettings.AccessLevel = System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(MultiThreadWorkflow));
                objWriter = new XamlObjectWriter(schemaContext, writerSettings);
                System.Xaml.XamlServices.Transform(xamlReader, objWriter);
            }
            finally {
                if ((reader != null)) {
                    reader.Dispose();
                }
                if ((xamlReader != null)) {
                    ((IDisposable)(xamlReader)).Dispose();
                }
                if ((objWriter != null)) {
                    ((IDisposable)(objWriter)).Dispose();
                }
            }
        }

        private string FindResource() {
            string[] names = typeof(MultiThreadWorkflow).Assembly.GetManifestResourceNames();
            for (int i = 0; (i < names.Length); i = (i + 1)) {
                string name = names[i];
                if ((name.Contains(".MultiThreadWorkflow.g.xaml") || name.Equals("MultiThreadWorkflow.g.xaml"))) {
                    return name;
                }
            }
            throw new System.InvalidOperationException("Resource not found.");
        }

        void System.ComponentModel.ISupportInitialize.BeginInit() {
        }

        void System.ComponentModel.ISupportInitialize.EndInit() {
            this.InitializeComponent();
        }
    }
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class ParallelForeachWorkflow : System.Activities.Activity, System.ComponentModel.ISupportInitialize {
        
        private bool _contentLoaded;
        
        private InArgument<System.Collections.Generic.List<double>> _itemList;
        
        public ParallelForeachWorkflow() {
            this.InitializeComponent();
        }

        
        public InArgument<System.Collections.Generic.List<double>> itemList {
            get {
                return this._itemList;
            }
            set {
                this._itemList = value;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification="This method is required to be an instance method.")]
        public void InitializeComponent() {
            if ((this._contentLoaded == true)) {
                return;
            }
            this._contentLoaded = true;
            string resourceName = this.FindResource();
            Stream stream = typeof(ParallelForeachWorkflow).Assembly.GetManifestResourceStream(resourceName);
            XmlReader reader = null;
            XamlReader xamlReader = null;
            XamlObjectWriter objWriter = null;
            try {
                XamlSchemaContext schemaContext = _XamlStaticHelper.SchemaContext;
                reader = XmlReader.Create(stream);
                XamlXmlReaderSettings readerSettings = new XamlXmlReaderSettings();
                readerSettings.LocalAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                readerSettings.AllowProtectedMembersOnRoot = true;
                xamlReader = new XamlXmlReader(reader, schemaContext, readerSettings);
                XamlObjectWriterSettings writerSettings = new XamlObjectWriterSettings();
                writerSettings.RootObjectInstance = this;
                writerSettings.AccessLevel = System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(ParallelForeachWorkflow));
                objWriter = new XamlObjectWriter(schemaContext, writerSettings);
                System.Xaml.XamlServices.Transform(xamlReader, objWriter);
            }
            finally {
                if ((reader != null)) {
                    reader.Dispose();
                }
                if ((xamlReader != null)) {
                    ((IDisposable)(xamlReader)).Dispose();
                }
                if ((objWriter != null)) {
                    ((IDisposable)(objWriter)).Dispose();
                }
            }
        }

        private string FindResource() {
            string[] names = typeof(ParallelForeachWorkflow).Assembly.GetManifestResourceNames();
            for (int i = 0; (i < names.Length); i = (i + 1)) {
                string name = names[i];
                if ((name.Contains(".ParallelForeachWorkflow.g.xaml") || name.Equals("ParallelForeachWorkflow.g.xaml"))) {
                    return name;
                }
            }
            throw new System.InvalidOperationException("Resource not found.");
        }

        void System.ComponentModel.ISupportInitialize.BeginInit() {
        }

        void System.ComponentModel.ISupportInitialize.EndInit() {
            this.InitializeComponent();
        }
    }
}

namespace XamlStaticHelperNamespace {
    internal class _XamlStaticHelper {
        
        private static System.WeakReference schemaContextField;
        
        private static System.Collections.Generic.IList<System.Reflection.Assembly> assemblyListField;
        
        internal static System.Xaml.XamlSchemaContext SchemaContext {
            get {
                System.Xaml.XamlSchemaContext result = null;
                if ((schemaContextField != null)) {
                    result = ((System.Xaml.XamlSchemaContext)(schemaContextField.Target));
                    if ((result != null)) {
                        return result;
                    }
                }
                if ((AssemblyList.Count > 0)) {
                    result = new System.Xaml.XamlSchemaContext(AssemblyList);
                }
                else {
                    result = new System.Xaml.XamlSchemaContext();
                }
                schemaContextField = new System.WeakReference(result);
                return result;
            }
        }
        
        internal static System.Collections.Generic.IList<System.Reflection.Assembly> AssemblyList {
            get {
                if ((assemblyListField == null)) {
                    assemblyListField = LoadAssemblies();
                }
                return assemblyListField;
            }
        }
        
        private static System.Collections.Generic.IList<System.Reflection.Assembly> LoadAssemblies() {
            System.Collections.Generic.IList<System.Reflection.Assembly> assemblies = new System.Collections.Generic.List<System.Reflection.Assembly>();
            assemblies.Add(Load("Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));
            assemblies.Add(Load("mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(Load("System.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            assemblies.Add(Load("System.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(Load("System.Data, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(Load("System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(Load("System.ServiceModel.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));
            assemblies.Add(Load("System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(Load("System.Xaml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(Load("System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(Load("System.Xml.Linq, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
            assemblies.Add(System.Reflection.Assembly.GetExecutingAssembly());
            return assemblies;
        }
        
        private static System.Reflection.Assembly Load(string assemblyNameVal) {
            System.Reflection.AssemblyName an = new System.Reflection.AssemblyName(assemblyNameVal);
            byte[] token = an.GetPublicKeyToken();
            System.Reflection.Assembly assemblyVal = null;
            try {
                assemblyVal = System.Reflection.Assembly.Load(an.FullName);
            }
            catch (System.Exception ) {
                System.Reflection.AssemblyName partialIdentity = new System.Reflection.AssemblyName(an.Name);
                if ((token != null)) {
                    partialIdentity.SetPublicKeyToken(token);
                }
                assemblyVal = System.Reflection.Assembly.Load(partialIdentity);
            }
            return assemblyVal;
        }
    }
}
