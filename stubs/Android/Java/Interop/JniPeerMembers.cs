// Stands in for Java.Interop's JniPeerMembers: the member table of a bound Java class, through
// which the generated binding code makes its constructor, method and field calls, each named by
// "name.signature" (or the signature alone for a constructor). The calls are run by the JNI
// stand-in (Android.Runtime.JavaClasses) on the C# class that plays the Java class.
using System;
using Android.Runtime;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        JniType jniPeerType;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }

        public Type ManagedPeerType { get; }

        public JniType JniPeerType => jniPeerType ??= new JniType(JniPeerTypeName);

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public JniInstanceFields InstanceFields { get; }

        public JniStaticFields StaticFields { get; }

        static object JavaObjectOf(IJavaPeerable self)
        {
            return JniHandles.Get(self.PeerReference.Handle)
                ?? throw new ObjectDisposedException(self.GetType().FullName, "The peer has no Java object (disposed?)");
        }

        static JniObjectReference NewReference(object javaObject)
        {
            return new JniObjectReference(JniHandles.NewRef(javaObject));
        }

        public sealed unsafe class JniInstanceMethods
        {
            readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            /// <summary>
            /// Makes the Java object (its constructor runs here) and returns a new handle to it;
            /// the caller binds its peer with SetHandle.
            /// </summary>
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                // declaringType is ignored here: the object is always made at once with its
                // constructor, whereas Java.Interop only allocates the object for a subclass's
                // peer and leaves the constructor call to FinishCreateInstance.
                return NewReference(JavaClasses.NewObject(members.JniPeerTypeName, constructorSignature, parameters));
            }

            /// <summary>
            /// The body is empty because StartCreateInstance has already run the constructor, so no
            /// constructor call is left for this step.
            /// </summary>
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return NewReference(Invoke(encodedMember, self, parameters));
            }

            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (bool)Invoke(encodedMember, self, parameters);
            }

            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return (int)Invoke(encodedMember, self, parameters);
            }

            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                Invoke(encodedMember, self, parameters);
            }

            object Invoke(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            {
                return JavaClasses.CallMethod(members.JniPeerTypeName, JavaObjectOf(self), encodedMember, parameters);
            }
        }

        public sealed unsafe class JniStaticMethods
        {
            readonly JniPeerMembers members;

            internal JniStaticMethods(JniPeerMembers members)
            {
                this.members = members;
            }

            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            {
                return NewReference(JavaClasses.CallMethod(members.JniPeerTypeName, null, encodedMember, parameters));
            }

            public long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters)
            {
                return (long)JavaClasses.CallMethod(members.JniPeerTypeName, null, encodedMember, parameters);
            }
        }

        public sealed class JniInstanceFields
        {
            readonly JniPeerMembers members;

            internal JniInstanceFields(JniPeerMembers members)
            {
                this.members = members;
            }

            public bool GetBooleanValue(string encodedMember, IJavaPeerable self)
            {
                return (bool)JavaClasses.GetField(members.JniPeerTypeName, JavaObjectOf(self), encodedMember);
            }

            public void SetValue(string encodedMember, IJavaPeerable self, bool value)
            {
                JavaClasses.SetField(members.JniPeerTypeName, JavaObjectOf(self), encodedMember, value);
            }
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers members;

            internal JniStaticFields(JniPeerMembers members)
            {
                this.members = members;
            }

            public JniObjectReference GetObjectValue(string encodedMember)
            {
                return NewReference(JavaClasses.GetField(members.JniPeerTypeName, null, encodedMember));
            }
        }
    }

    /// <summary>
    /// A Java class; its PeerReference is a handle to the class object.
    /// </summary>
    public sealed class JniType
    {
        public JniType(string classname)
        {
            Name = classname;
            // The class is looked up and a new handle made the first time JniPeerType is read, and
            // the result is cached in jniPeerType.
            PeerReference = new JniObjectReference(JniHandles.NewRef(new JavaClass(classname, JavaClasses.FindJavaType(classname))));
        }

        public string Name { get; }

        public JniObjectReference PeerReference { get; }
    }
}
