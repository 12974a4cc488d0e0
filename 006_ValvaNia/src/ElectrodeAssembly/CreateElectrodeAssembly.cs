/*
 * Creates a new assembly part that holds the displayed part as a component and tags it as an
 * electrode assembly. Main refuses when the displayed part is already an electrode or program
 * assembly; otherwise it seeds a ControlViewModel through LoadDefaults and reopens the dialog
 * until the user cancels or Validate passes. CreateAssembly then builds the target path, asks
 * before overwriting an existing file, and hands off to CreateAssemblyPart, which creates the
 * part, adds the component, writes attributes and saves.
 */
#pragma warning disable
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
namespace ValvaNia.ElectrodeAssembly
{

    public class CreateElectrodeAssembly
	{

		public static void Main()
		{
			if (PubTools.CheckWorkPrtExist())
			{
				Part workPart = NXOpen.Session.GetSession().Parts.Display;
				ElectrodeAssemblyComponents propertyToObject = new ElectrodeAssemblyComponents();
				PropertyTool.ReadPropertyToObject(propertyToObject, workPart);
				// The command is refused when the displayed part is already tagged as an electrode
				// or program assembly, which stops an assembly being nested in another.
				if (propertyToObject.Object_Type == ObjectTypeEnum.ElectrodeAssemblyComponents || propertyToObject.Object_Type == ObjectTypeEnum.ProgramAssemblyComponents)
				{
					UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, CreateElectrodeAssemblyRes.The_electrode_assembly_exists);
				}
				else
				{
					CreateElectrodeAssemblyDialog createElectrodeAssemblyDialog = new CreateElectrodeAssemblyDialog();
					createElectrodeAssemblyDialog.BindData(new ControlViewModel());
					LoadDefaults(createElectrodeAssemblyDialog.Data);
					bool dataValidated = false;
					// A failed Validate reopens the dialog with the same data; any response other
					// than Ok ends the loop without creating anything.
					while (createElectrodeAssemblyDialog.Show(null) == NXOpen.Selection.Response.Ok)
					{
						if (createElectrodeAssemblyDialog.Data.Validate())
						{
							dataValidated = true;
							break;
						}
					}
					if (dataValidated)
					{
						CreateAssembly(createElectrodeAssemblyDialog.Data);
					}
				}
			}
		}

		private static void LoadDefaults(ControlViewModel data)
		{
			Part workPart = NXOpen.Session.GetSession().Parts.Display;
			SystemConfig config = ConfigData.Config;
			DesignInformationInterface defaultDesignInterface = config.DefaultDesignInterface;
			if (defaultDesignInterface != null)
			{
				// Mould ID and customer are read from the displayed part's attributes through the
				// configured design interface; attributes that come back null leave the view model
				// untouched.
				List<string> objectPropertyValue = ReflectionTool.GetObjectPropertyValue(config.DefaultDesignInterface);
				object mouldProperty = ReflectionTool.GetDynamic("MouldProperty", objectPropertyValue);
				PropertyTool.ReadPropertyToObject(mouldProperty, workPart);
				object propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.MouldIDAttributeName);
				if (propertyValueByName != null)
				{
					data.MouldID = Convert.ToString(propertyValueByName);
				}
				propertyValueByName = ReflectionTool.GetPropertyValueByName(mouldProperty, defaultDesignInterface.CustomerAttributeName);
				if (propertyValueByName != null)
				{
					data.Customer = Convert.ToString(propertyValueByName);
				}
			}
			// Only a null MouldID falls back to the part name.
			if (data.MouldID == null)
			{
				data.MouldID = workPart.Name;
			}
			string serialYear = string.Empty;
			// When WorkPathRegex is set, the regex's named group pro is taken from the mould ID
			// and the first two digits of the current year are put in front of it; with no regex
			// or no match SerialYear holds just those two digits.
			if (ConfigData.Config.WorkPathRegex != string.Empty)
			{
				Regex regex = new Regex(ConfigData.Config.WorkPathRegex);
				Match match = regex.Match(data.MouldID);
				if (match.Success)
				{
					serialYear = match.Result("${pro}");
				}
			}
			serialYear = DateTime.Now.Year.ToString().Substring(0, 2) + serialYear;
			data.WorkPath = config.ElectrodeWorkPath;
			data.SerialYear = serialYear;
			// The assembly name is the mould ID followed by the configured suffix.
			data.AssemblyName = $"{data.MouldID}" + ConfigData.Config.ElectrodeAssemblySuffix;
		}

		private static void CreateAssembly(ControlViewModel data)
		{
			try
			{
				NXOpen.Session theSession = NXOpen.Session.GetSession();
				Part workPart = theSession.Parts.Display;
				// The target is DesignRoot, TemperatureParName, MouldID, ElectrodeFolderName and
				// ComponentName.prt joined as a path; a null segment makes Path.Combine throw,
				// which the catch below reports.
				string assemblyPath = Path.Combine(new string[]
				{
					data.DesignRoot,
					data.TemperatureParName,
					data.MouldID,
					ConfigData.Config.ElectrodeFolderName,
					data.ComponentName + ".prt"
				});
				bool fileExists = File.Exists(assemblyPath);
				// A missing file is created straight away; an existing one is overwritten only
				// when the user answers OK.
				if (!fileExists || (fileExists && MessageBox.Show(assemblyPath + "\r\n" + CreateElectrodeAssemblyRes.The_file_already_exists, CreateElectrodeAssemblyRes.Electrode_assembly_already_exists, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK))
				{
					CreateAssemblyPart(assemblyPath, data.ComponentName, workPart, ObjectTypeEnum.ElectrodeAssemblyComponents, data);
				}
			}
			catch (Exception ex)
			{
				UI.GetUI().NXMessageBox.Show("Create Electrode Assembly", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		private static void CreateAssemblyPart(string path, string name, Part workPart, ObjectTypeEnum objectType, ControlViewModel data)
		{
			try
			{
				PartLoadStatus loadStatus;
				// Redisplaying workPart first puts the session back on the source part before a
				// new part is created and the source is added into it.
				NXOpen.Session.GetSession().Parts.SetDisplay(workPart, true, true, out loadStatus);
				FileInfo fileInfo = new FileInfo(path);
				if (fileInfo.Exists)
				{
					// The old file is deleted up front so that SaveAs at the end can write to the
					// same path.
					File.Delete(path);
				}
				UFSession ufsession = UFSession.GetUFSession();
				int refsetOption = 1;
				Point3d origin = new Point3d(0.0, 0.0, 0.0);
				Matrix3x3 orientation = CalcTools.GetAbsMatrix();
				Tag tag;
				// The new part is metric and named after the component; workPart becomes its
				// component at the origin with the orientation from CalcTools.GetAbsMatrix, and
				// that component is tagged as a design component pointing back at workPart's file.
				ufsession.Part.New(name, UFConstants.UF_PART_METRIC, out tag);
				Part part = (Part)NXObjectManager.Get(tag);
				Component component = part.ComponentAssembly.AddMasterPartComponent(workPart, "None", "", origin, orientation, refsetOption, out loadStatus);
				DesignComponent designComponent = new DesignComponent();
				designComponent.Project_Path = workPart.FullPath;
				designComponent.Object_Type = ObjectTypeEnum.DesingAssemblyComponents;
				PropertyTool.SetProperty(designComponent, component);
				// The target folder is created on demand so SaveAs can write into a folder that
				// does not exist yet.
				if (!fileInfo.Directory.Exists)
				{
					Directory.CreateDirectory(fileInfo.Directory.FullName);
				}
				// These attributes mark the new part with the given object type, which is what
				// Main checks when it refuses to run on an existing assembly.
				ElectrodeAssemblyComponents electrodeAssemblyComponents = new ElectrodeAssemblyComponents();
				electrodeAssemblyComponents.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
				electrodeAssemblyComponents.Mould_ID = data.MouldID;
				electrodeAssemblyComponents.CreateAt = DateTime.Now;
				electrodeAssemblyComponents.DateModified = DateTime.Now;
				electrodeAssemblyComponents.Object_Type = objectType;
				electrodeAssemblyComponents.Object_Name = "Electrode Assembly";
				electrodeAssemblyComponents.Customer = data.Customer;
				PropertyTool.SetProperty(electrodeAssemblyComponents, part);
				part.SaveAs(path);
			}
			catch (Exception ex)
			{
				UI.GetUI().NXMessageBox.Show("Create Electrode Assembly", NXMessageBox.DialogType.Error, ex.ToString());
			}
		}
    }
}
