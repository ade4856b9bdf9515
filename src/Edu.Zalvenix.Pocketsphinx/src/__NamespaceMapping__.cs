/*
 * Maps the Java package edu.zalvenix.pocketsphinx to the managed namespace
 * Edu.Zalvenix.Pocketsphinx. It also declares the delegate types that the bindings cast their n_
 * callbacks to for JNINativeWrapper.CreateDelegate.
 */
using System;

[assembly:global::Android.Runtime.NamespaceMapping (Java = "edu.zalvenix.pocketsphinx", Managed="Edu.Zalvenix.Pocketsphinx")]

/// <summary>
/// Each name spells out the signature after _JniMarshal_. Every P is one of the two leading IntPtr
/// parameters; then each L, F, D, I, J or Z is an IntPtr, float, double, int, long or bool
/// parameter. After the last underscore comes the return type, with V for void.
/// </summary>
delegate int _JniMarshal_PP_I (IntPtr jnienv, IntPtr klass);
delegate IntPtr _JniMarshal_PP_L (IntPtr jnienv, IntPtr klass);
delegate void _JniMarshal_PP_V (IntPtr jnienv, IntPtr klass);
delegate bool _JniMarshal_PP_Z (IntPtr jnienv, IntPtr klass);
delegate IntPtr _JniMarshal_PPF_L (IntPtr jnienv, IntPtr klass, float p0);
delegate IntPtr _JniMarshal_PPL_L (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate void _JniMarshal_PPL_V (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate bool _JniMarshal_PPL_Z (IntPtr jnienv, IntPtr klass, IntPtr p0);
delegate IntPtr _JniMarshal_PPLD_L (IntPtr jnienv, IntPtr klass, IntPtr p0, double p1);
delegate bool _JniMarshal_PPLI_Z (IntPtr jnienv, IntPtr klass, IntPtr p0, int p1);
delegate int _JniMarshal_PPLJZZ_I (IntPtr jnienv, IntPtr klass, IntPtr p0, long p1, bool p2, bool p3);
delegate void _JniMarshal_PPLL_V (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1);
delegate IntPtr _JniMarshal_PPLLFZ_L (IntPtr jnienv, IntPtr klass, IntPtr p0, IntPtr p1, float p2, bool p3);
delegate IntPtr _JniMarshal_PPLZ_L (IntPtr jnienv, IntPtr klass, IntPtr p0, bool p1);
