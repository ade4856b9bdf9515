// Stands in for Mono.Android's Android.Runtime.XAPeerMembers: the member table of a bound Java
// class (see Java.Interop.JniPeerMembers); it also records the bound class as the managed peer
// class of its Java class.
using System;
using Java.Interop;

namespace Android.Runtime
{
    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType)
            : base(jniPeerTypeName, managedPeerType)
        {
            JavaClasses.RegisterPeerType(jniPeerTypeName, managedPeerType);
        }
    }
}
