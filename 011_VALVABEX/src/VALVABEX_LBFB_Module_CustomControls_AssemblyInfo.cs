using System;
using System.Reflection;

#region General Assembly Attributes


////////////////////////////////////////////////////////////////////////////
//
//       General Information about an assembly is controlled through the following set
//       of attributes. Change these attribute values to modify the information
//       associated with an assembly.
//

[assembly: AssemblyTitle("WCA Calibration Pack Custom Controls")]
[assembly: AssemblyDescription("Custom Controls for VALVABEX EVENT_INFO EditDisplay")]
[assembly: AssemblyConfiguration("Release")]
[assembly: AssemblyCompany("Melvidex AG")]
[assembly: AssemblyProduct("BFB Cable Strand Test Platform")]
[assembly: AssemblyCopyright("Copyright ©2008 Melvidex AG / ZenbeFen GmbH")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]		


////////////////////////////////////////////////////////////////////////////
//
//       Version information for an assembly consists of the following four values:
//
//         Major Version
//         Minor Version 
//         Build Number
//         Revision
//

[assembly: AssemblyVersion("1.1.0.1")]

#endregion

#region Assembly Delay Sign and Key Information attributes

[assembly: AssemblyDelaySign(false)]


#endregion
