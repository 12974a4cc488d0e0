/*
 * Extends ResourceManager so resource sets can also come from assemblies packed as manifest
 * resources of this assembly. The static constructor loads each packed assembly once and maps its
 * resource names to it. Lookups try the main assembly, then that map, then the base
 * ResourceManager, and found sets are cached per culture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;

namespace EmbeddedResources
{
	[Obfuscation(Exclude=false, Feature="EZNRMERM", StripAfterObfuscation=false)]
	internal class EmbeddedResourceManager : ResourceManager
	{
		private Hashtable resourceSets;

		private CultureInfo neutralCulture;

		private Type resourceType;

		private static Dictionary<string, Assembly> embeddedAssemblies;

		/// <summary>
		/// If GetType throws for the base name, resourceType stays null and only name-based stream
		/// lookups are tried.
		/// </summary>
		public EmbeddedResourceManager(string baseName, Assembly assembly) : base(baseName, assembly)
		{
			Acskk4oZcY48ipD3Naam.L7akc0oZnM7usjLu7vK5.ITSoZqPc6XX();
			AssemblyInit.AssemblyInitializer.Initialize();
			this.resourceSets = new Hashtable();
			try
			{
				this.resourceType = assembly.GetType(baseName);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads resources named by the prefix plus 0, 1, 2 and so on, stopping at the first
		/// missing index. A blob that fails to load is skipped, and a later assembly with the same
		/// resource name replaces the earlier entry.
		/// </summary>
		static EmbeddedResourceManager()
		{
			Acskk4oZcY48ipD3Naam.L7akc0oZnM7usjLu7vK5.ITSoZqPc6XX();
			AssemblyInit.AssemblyInitializer.Initialize();
			EmbeddedResourceManager.embeddedAssemblies = new Dictionary<string, Assembly>();

			var text = "1b24d7e1-0237-4";
			int i = 0;
			Stream manifestResourceStream;
			Assembly asm;
			while (true)
			{
				manifestResourceStream = typeof(EmbeddedResourceManager).Assembly.GetManifestResourceStream(text + i);
				i++;
				if (manifestResourceStream == null) return;
				var br = new BinaryReader(manifestResourceStream);
				br.BaseStream.Position = 0;
				var buffer = new byte[manifestResourceStream.Length];
				br.Read(buffer, 0, buffer.Length);
				br.Close();
				try
				{
					asm = Assembly.Load(buffer);
					foreach (string n in asm.GetManifestResourceNames())
						EmbeddedResourceManager.embeddedAssemblies[n] = asm;
				}
				catch
				{
				}
			}
		}

		protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
		{
			var result = this.resourceSets[culture] as ResourceSet;
			if (result == null) 
			{
				string resourceFileName = null;
				if (this.neutralCulture == null)
					this.neutralCulture = GetNeutralResourcesLanguage(MainAssembly);
				// The neutral language is looked up as the invariant culture, so its file is the
				// base resource file.
				if (this.neutralCulture.Equals(culture))
					culture = CultureInfo.InvariantCulture;
				resourceFileName = GetResourceFileName(culture);
				var manifestResourceStream = base.MainAssembly.GetManifestResourceStream(resourceFileName);
				if (manifestResourceStream == null && this.resourceType != null)
					manifestResourceStream = base.MainAssembly.GetManifestResourceStream(this.resourceType, resourceFileName);
				if (manifestResourceStream == null) 
				{
					Assembly asm = null;
					EmbeddedResourceManager.embeddedAssemblies.TryGetValue(resourceFileName, out asm);
					if (asm != null) 
					{
						manifestResourceStream = asm.GetManifestResourceStream(resourceFileName);
						if (manifestResourceStream == null && this.resourceType != null)
							manifestResourceStream = asm.GetManifestResourceStream(this.resourceType, resourceFileName);
					}
				}
				if (manifestResourceStream != null) {
					result = new ResourceSet(manifestResourceStream);
					// Another thread may already have stored a set for this culture. In that case
					// the new set is disposed and the stored one is returned, so each culture
					// keeps one cached set.
					lock (this.resourceSets)
					{
						var resourceSet = this.resourceSets[culture] as ResourceSet;
						if (resourceSet != null) 
						{
							if (object.Equals(resourceSet, result)) 
							{
								return result;
							}
							result.Dispose();
							result = resourceSet;
							return result;
						}
						else
							this.resourceSets.Add(culture, result);
						return result;
					}
				}
				// Reached only when no stream was found anywhere; the base class then handles
				// parent cultures and creation.
				result = base.InternalGetResourceSet(culture, createIfNotExists, tryParents);
			}
			return result;
		}
	}
}
