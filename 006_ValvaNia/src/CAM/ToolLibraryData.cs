/*
 * Keeps a working list of tool libraries for the tool library dialog and turns chosen tools into
 * NX tools. LoadData fills the list from the ToClone results of the configured libraries, and
 * SaveLibrary later replaces the configured list with ToClone results of the working list and
 * saves it. NewLibrary asks for a name and appends a new empty library to the working list. The
 * name helpers look for names not yet used, ignoring case. CreateToolToNx sends each tool to a
 * ToolHelper creator chosen by its type and then reports how many succeeded and failed.
 */
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.PublicDialog;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ValvaNia.CAM
{
	public class ToolLibraryData
	{
		public List<ToolLibrary> ToolLibraries { get; set; }
		public ToolLibrary CurrentToolLibrary { get; set; }
		public Tool CurrentTool { get; set; }

		public ToolLibraryData()
		{
			ToolLibraries = new List<ToolLibrary>();
		}

		#region 数据

		public void LoadData()
		{
			// Clearing first makes a second call rebuild the list instead of appending duplicates.
			ToolLibraries.Clear();
			foreach (var item in CamConfigData.Config.ToolLibrarys)
			{
				ToolLibrary toolLibrary = item.ToClone();
				foreach (Tool tool in toolLibrary.Tools)
				{
					// A tool with no cutting parameters, whether the list is null or empty, gets
					// the default set, so later code does not have to handle that case.
					if (tool.CuttingParameters == null || tool.CuttingParameters.Count == 0)
					{
						tool.CuttingParameters = Tool.CreateDefaultCuttingParameters();
					}
				}
				ToolLibraries.Add(toolLibrary);
			}
		}

		#endregion

		/// <summary>
		/// 根据名称，生成新的刀具库名称
		/// </summary>
		/// <param name="initName">刀具库名称初始值</param>
		/// <returns></returns>
		public string GetToolLibraryName(string initName)
		{
			string name = "ToolLibrary0";
			if (!string.IsNullOrEmpty(initName))
			{
				name = initName;
			}
			// The comparison ignores case, so "toollibrary0" blocks "ToolLibrary0";
			// IncrementString is applied again until no library in the working list matches.
			while (ToolLibraries.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase)))
			{
				name = ValvaNia.Utils.StringTools.IncrementString(name);
			}
			return name;
		}

		/// <summary>
		/// 刀具名称
		/// </summary>
		/// <param name="initName"></param>
		/// <param name="toolLibrary"></param>
		/// <returns></returns>
		public string GetToolName(ToolLibrary toolLibrary, string initName)
		{
			string name = "Tool0";
			if (!string.IsNullOrEmpty(initName))
			{
				name = initName;
			}
			// Uniqueness is checked only within the given library, so two libraries may hold tools
			// with the same name.
			while (toolLibrary.Tools.Any(d => d.ToolName.Equals(name, StringComparison.OrdinalIgnoreCase)))
			{
				name = ValvaNia.Utils.StringTools.IncrementString(name);
			}
			return name;
		}

		/// <summary>
		/// 新增刀具库
		/// </summary>
		public ToolLibrary NewLibrary()
		{
			string name = GetToolLibraryName(string.Empty);
			// The suggestion only fills the prompt; the user may type any name, so the result is
			// checked against existing libraries again below.
			name = InputStringDialog.GetString(ToolLibraryRes.Input_Tools_Library_Name, name);
			if (!string.IsNullOrEmpty(name))
			{
				bool isExists = ToolLibraries.Any(d => d.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
				if (isExists)
				{
					NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Input_Tools_Library_Name, NXMessageBox.DialogType.Warning, string.Format(ToolLibraryRes.ToolLibrary_Name_Already_Exists, name));
					return null;
				}
				ToolLibrary depart = new ToolLibrary();
				depart.Name = name;
				depart.Guid = Guid.NewGuid().ToString();
				depart.Tools = new List<Tool>();
				ToolLibraries.Add(depart);
				return depart;
			}
			// An empty name adds nothing and returns null, the same as the duplicate-name case.
			return null;
		}

		public void SaveLibrary()
		{
			try
			{
				// The configured list is replaced by copies of the working list; a failure is shown, not
				// rethrown.
				CamConfigData.Config.ToolLibrarys.Clear();
				CamConfigData.Config.ToolLibrarys.AddRange(ToolLibraries.Select(d => d.ToClone()));
				CamConfigData.SaveConfig();
			}
			catch (Exception ex)
			{
				NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Save_Library, NXMessageBox.DialogType.Error, ex.ToString());
			}
		}

		/// <summary>
		/// 创建工具到NX中
		/// </summary>
		/// <param name="tools"></param>
		public void CreateToolToNx(List<Tool> tools)
		{
			// A null or empty list only shows a warning; no NX tool is created.
			if (tools == null || tools.Count == 0)
			{
				NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Warning, ToolLibraryRes.Create_Tool_In_NX);
				return;
			}
			Session theSession = NXOpen.Session.GetSession();
			NXOpen.Part workPart = theSession.Parts.Work;

			int success = 0;
			int fail = 0;
			StringBuilder failBuilder = new StringBuilder();
			foreach (var tool in tools)
			{
				try
				{
					// The tool's holder is found by name, as the other tool creators do.
					var holder = CamConfigData.Config.Holders.FirstOrDefault(h => string.Equals(h.HolderName, tool.HolderName, StringComparison.OrdinalIgnoreCase));
					switch (tool.ToolType)
					{
						case ToolTypeEnum.MILL:
							ToolHelper.CreateMillTool(tool, holder);
							break;
						case ToolTypeEnum.CHAMFER_MILL:
							ToolHelper.CreateChamferMill(tool, holder);
							break;
						case ToolTypeEnum.BALL_MILL:
							ToolHelper.CreateBallMill(tool, holder);
							break;
						case ToolTypeEnum.SPHERICAL_MILL:
							ToolHelper.CreateSphericalMill(tool, holder);
							break;
						case ToolTypeEnum.T_CUTTER:
							ToolHelper.CreateTcutter(tool, holder);
							break;
						case ToolTypeEnum.STD_DRILL:
							ToolHelper.CreateStdDrill(tool, holder);
							break;
						case ToolTypeEnum.SPOT_DRILL:
							ToolHelper.CreateSpotDrill(tool, holder);
							break;
						case ToolTypeEnum.REAMER:
							ToolHelper.CreateReamer(tool, holder);
							break;
						default:
							// An unknown type throws into the catch below, so it is counted as a
							// failure like any other error.
							throw new NotSupportedException(string.Format(ToolLibraryRes.UnsupportedToolType, tool.ToolType));
					}
					success++;
				}
				catch (Exception ex)
				{
					// Each failure shows its own message, and the loop then goes on with the next
					// tool.
					NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Error, string.Format(ToolLibraryRes.Create_Tool_Failed, tool.ToolName, ex.Message + ex.StackTrace));
					fail++;
				}
			}
			// One summary closes the run; for example, three tools with one of an unsupported type
			// report 2 created and 1 failed.
			NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.Create_Tool, NXMessageBox.DialogType.Information, string.Format(ToolLibraryRes.Tool_Creation_Completed, success, fail));
		}
	}
}
