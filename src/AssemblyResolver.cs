using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
 
namespace lorlarel
{
	// Assembly Resolver class.
	public class AssemblyResolver : IDisposable
	{
		// List of folders where the common files may reside.
		static private List<string> _lstPathsCommonFiles = new List<string>();
		// List of folder where the requested may reside, folders where we do not check for the exact version.
		static private List<string> _lstPathsNoVerCheck = new List<string>();
		// List of folders where the required version may reside.
		static private List<string> _lstPathsVerCheck = new List<string>();
 
		// Current Shared Component Version used by this stair.
		static private string sharedComponentsVersion = "v1.1.690.1";
 
		/// <summary>
		/// Runs once before first use and fixes the search order: the common files folder first,
		/// then on 64-bit Windows its x86 twin. Paths are not checked for existence here, and
		/// missing folders just log "not found" later.
		/// </summary>
		static AssemblyResolver()
		{
			_lstPathsCommonFiles.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Welvidex\\"));
			if (Environment.Is64BitOperatingSystem)
			{
				_lstPathsCommonFiles.Add(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86), "Welvidex\\"));
			}
 
			// The no-version pass searches exactly the common files folders, in the same order.
			_lstPathsNoVerCheck.AddRange(_lstPathsCommonFiles);
		 
			// The version-checked folder is the shared components version under Components\Tools
			// in Program Files. Changing sharedComponentsVersion moves this folder and also sets
			// which file versions the first pass accepts.
			string firstPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Welvidex\\Components"); 
 
			// All the assemblies with the same version than the shared one found in the "Tools" folder.
			_lstPathsVerCheck.Add(Path.Combine(Path.Combine(firstPath, "Tools"), sharedComponentsVersion));
		}
 
		/// <summary>
		/// Each instance adds its own handler, so every constructed resolver must be disposed or it
		/// stays attached to the AppDomain.
		/// </summary>
		public AssemblyResolver()
		{
			// Set the event handler.
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(resolveEventHandler);
		}
 
		/// <summary>
		/// Removing works with a new delegate because delegates on the same method and instance
		/// compare equal, so only this instance's handler is detached.
		/// </summary>
		public void Dispose()
		{
			// Reset the event handler.
			AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(resolveEventHandler);
		}
 
		/// <summary>
		/// Returns null whenever it cannot load, which lets the runtime raise its normal load
		/// failure; exceptions are logged, never rethrown.
		/// </summary>
		System.Reflection.Assembly resolveEventHandler(object sender, ResolveEventArgs args)
		{
			try
			{
				if ((args == null) || (string.IsNullOrWhiteSpace(args.Name)))
					return null;
 
				// Get the requested assembly name.
				string[] vnames = args.Name.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
 
				// A full display name has at least name, Version and Culture parts; a bare simple
				// name stops here with null.
				if (vnames.Length <= 2)
				{
					return null; // This should never happen
				}
 
				// Log
				Trace.WriteLine("*** Assembly Binder Log Entry ***");
 
				// Log
				Trace.WriteLine( string.Format("DisplayName = {0}", args.Name));
 
				// This DLL name
				string strDLLName = vnames[0].Trim();
				// This replaces the split result, so the name part is taken by AssemblyName
				// parsing rather than by the comma split.
				strDLLName = new AssemblyName(args.Name).Name;
 
				// This DLL version
				string strDLLVer = vnames[1].Remove(0, 9);
 
				// 1st Attempt - Load assembly from local folder first accepting ONLY (!) assemblies with the required Version Number
				Assembly asm = checkFolders(_lstPathsVerCheck, strDLLName, strDLLVer);
				if (asm != null)
				{
					// Log
					Trace.WriteLine("~~~ Assembly Binder Log Entry End ~~~");
 
					// Exit
					return asm;
				}
 
				// 2nd Attempt - Try all the common folders without checking the version number.
				asm = checkFolders(_lstPathsNoVerCheck, strDLLName, null);
				if (asm != null)
				{
					// Log
					Trace.WriteLine("~~~ Assembly Binder Log Entry End ~~~");
 
					// Exit
					return asm;
				}
 
				// Dump some info about this DLL.
				Trace.WriteLine(string.Format("Could not resolve {0}.dll", strDLLName));
				// Log
				Trace.WriteLine("~~~ Assembly Binder Log Entry End ~~~");
 
				return null;
			}
			catch (Exception ex)
			{
				Trace.Write(ex, "EXCEPTION"); 
				// Exit
				return null;
			}
		} // resolveEventHandler
 
		/// <summary>
		/// Returns the first assembly loaded from the folders in list order, or null. A null or
		/// empty requestedVersion accepts any file version. A file with a different version is
		/// logged and skipped, and the search goes on to the next folder.
		/// </summary>
		private Assembly checkFolders(List<string> paths, string assemblyName, string requestedVersion)
		{
			// Iterate over the folder list
			foreach (string folderName in paths)
			{
				string fullDLLPath = Path.Combine(folderName, assemblyName + ".dll");
 
				if (System.IO.File.Exists(fullDLLPath))
				{
					try
					{
						// Check if the version of assembly is correct
						if (string.IsNullOrEmpty(requestedVersion))
						{
							Assembly asm = null;
							try
							{
								// While loading, the common files folders are used for native DLL
								// lookup; the using block restores the previous setting even if
								// LoadFrom throws.
								using (DllDirPathOverride dllOverride = new DllDirPathOverride(_lstPathsCommonFiles))
								{
									asm = Assembly.LoadFrom(fullDLLPath);
								}
							}
							catch (Exception ex) { Trace.Write(ex, "EXCEPTION"); }
							
							if (null != asm)
							{
								// Log
								Trace.WriteLine( string.Format("Binding succeeds. Returns assembly from {0}.", asm.CodeBase) );
 
								// Exit
								return asm;
							}
 
							// Log
							Trace.WriteLine(string.Format("Binding failed from {0}.", fullDLLPath));
						}
						else
						{
							AssemblyName dllAsmBindingName = AssemblyName.GetAssemblyName(fullDLLPath);
							// Compares the file's four-part version text without loading it, so a
							// mismatched file is never loaded into the domain.
							if (requestedVersion.Equals(dllAsmBindingName.Version.ToString(), StringComparison.InvariantCultureIgnoreCase))
							{
								Assembly asm = null;
								try
								{
									using (DllDirPathOverride dllOverride = new DllDirPathOverride(_lstPathsCommonFiles))
									{
										asm = Assembly.LoadFrom(fullDLLPath);
									}
								}
								catch (Exception ex) { Trace.Write(ex, "EXCEPTION"); }
 
								if (null != asm)
								{
									// Log
									Trace.WriteLine( string.Format("Binding succeeds. Returns assembly from {0}.", asm.CodeBase) );
 
									// Exit
									return asm;
								}
 
								// Log
								Trace.WriteLine(string.Format("Binding failed from {0}.", fullDLLPath));
							}
							else
							{
								// Log
								Trace.WriteLine(string.Format("Binding failed from {0}.", fullDLLPath));
							}
						}
 
						continue;
					}
					catch (IOException exp)
					{
						// Only IOException from reading the file's name is caught here; other
						// exceptions reach the handler's outer catch and end the whole resolve.
						Trace.WriteLine(exp, "EXCEPTION");
 
						continue;
					}
				}
				else
				{
					// Log
					Trace.WriteLine(string.Format("Assembly not found at {0}.", fullDLLPath));
				}
			}
 
			return null;
		}
	} // AssembyResolver
} // namespace
