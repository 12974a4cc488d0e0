/*
 * Builds fixed catalogues of cutting tools and tool holders as in-memory lists, with every value
 * written inline in the code. InitTools8 returns a new list of Tool objects each time it is
 * called. InitHolders creates one Holder for each of the helpers InitHolder1 to InitHolder32 and
 * fills that holder's HolderSections from the list the helper returns. Each InitHolderN method
 * builds a new list of HolderSection objects in StepID order. No method keeps state or depends on
 * another having run first, and callers may change the objects they get back without affecting
 * later calls.
 */
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Runtime.ConstrainedExecution;

namespace GalnoZo.CAM;
public partial class CamConfigData
{
    /// <summary>
    /// 整理刀具参数文件
    /// </summary>
    /// <returns></returns>
    public static List<Tool> InitTools8()
    {
        // The list is created here on every call, so two callers never share Tool objects. Each
        // tools.Add below follows a tab-separated row, but only some of that row's values are
        // copied into the initializer; properties left out keep whatever defaults Tool gives them.
        // Every entry sets ToolNumber, AdjustRegister and CutcomRegister to one shared value,
        // makes Length equal to FluteLength, and sets Flutes to 4. A new entry that breaks this
        // pattern would be the only one that does.
        var tools = new List<Tool>();
        // 铣刀	 D10_R	1	60	D10_R	10	45	1	1	45	4	0	0	1	1	1	0	0	0	100	500	1000	0	0	0	
        tools.Add(new Tool() { ToolName = "D10_R", ToolType = ToolTypeEnum.MILL, ToolNumber = 1, AdjustRegister = 1, CutcomRegister = 1, Diameter = 10, Length = 45, FluteLength = 45, Flutes = 4 });

        // 铣刀	D10	2	60	D10	10	45	2	2	45	4	0	0	1	1	1	0	0	0	150	1500	1500	0	0	0
        tools.Add(new Tool() { ToolName = "D10", ToolType = ToolTypeEnum.MILL, ToolNumber = 2, AdjustRegister = 2, CutcomRegister = 2, Diameter = 10, Length = 45, FluteLength = 45, Flutes = 4 });

        // 铣刀	D0.6	3	60	D0.6	0.6	6	3	3	6	4	0	0	1	1	1	0	0	0	100	400	300	0	0	0
        tools.Add(new Tool() { ToolName = "D0.6", ToolType = ToolTypeEnum.MILL, ToolNumber = 3, AdjustRegister = 3, CutcomRegister = 3, Diameter = 0.6, Length = 6, FluteLength = 6, Flutes = 4 });

        // 球铣刀	R2	4	60	R2	4	25	4	4	25	4	2	0	1	1	1	0	0	0	200	1500	1500	0	0	0
        tools.Add(new Tool() { ToolName = "R2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 4, AdjustRegister = 4, CutcomRegister = 4, Diameter = 4, Length = 25, FluteLength = 25, Flutes = 4, LowerRadius = 2 });

        // 铣刀	D4_R	5	60	D4_R	4	25	5	5	25	4	0	0	1	1	1	0	0	0	150	1200	1000	0	0	0
        tools.Add(new Tool() { ToolName = "D4_R", ToolType = ToolTypeEnum.MILL, ToolNumber = 5, AdjustRegister = 5, CutcomRegister = 5, Diameter = 4, Length = 25, FluteLength = 25, Flutes = 4 });

        // T形刀	D4R0.2	6	60	D4R0.2	4	25	6	6	25	4	0.2	0	1	1	1	0	0	0	150	1000	1000	0	0	0
        tools.Add(new Tool() { ToolName = "D4R0.2", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 6, AdjustRegister = 6, CutcomRegister = 6, Diameter = 4, Length = 25, FluteLength = 25, Flutes = 4, LowerRadius = 0.2 });

        // 挓刀	KEZI	7	60	KEZI	0.6	35	7	7	35	4	0.3	0	1	1	1	0	0	0	100	500	300	0	0	0
        tools.Add(new Tool() { ToolName = "KEZI", ToolType = ToolTypeEnum.MILL, ToolNumber = 7, AdjustRegister = 7, CutcomRegister = 7, Diameter = 0.6, Length = 35, FluteLength = 35, Flutes = 4, LowerRadius = 0.3 });

        // 铣刀	D2_R	8	60	D2_R	2	10	8	8	10	4	0	0	1	1	1	0	0	0	100	1500	1200	0	0	0
        tools.Add(new Tool() { ToolName = "D2_R", ToolType = ToolTypeEnum.MILL, ToolNumber = 8, AdjustRegister = 8, CutcomRegister = 8, Diameter = 2, Length = 10, FluteLength = 10, Flutes = 4 });

        // T形刀	D2R0.2	9	60	D2R0.2	2	10	9	9	10	4	0.2	0	1	1	1	0	0	0	150	1000	800	0	0	0
        tools.Add(new Tool() { ToolName = "D2R0.2", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 9, AdjustRegister = 9, CutcomRegister = 9, Diameter = 2, Length = 10, FluteLength = 10, Flutes = 4, LowerRadius = 0.2 });

        // 球铣刀	R1	10	60	R1	2	10	10	10	10	4	1	0	1	1	1	0	0	0	200	1500	800	0	0	0
        tools.Add(new Tool() { ToolName = "R1", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 10, AdjustRegister = 10, CutcomRegister = 10, Diameter = 2, Length = 10, FluteLength = 10, Flutes = 4, LowerRadius = 1 });

        // 铣刀	D1_R	11	60	D1_R	1	6	11	11	6	4	0	0	1	1	1	0	0	0	100	800	500	0	0	0
        tools.Add(new Tool() { ToolName = "D1_R", ToolType = ToolTypeEnum.MILL, ToolNumber = 11, AdjustRegister = 11, CutcomRegister = 11, Diameter = 1, Length = 6, FluteLength = 6, Flutes = 4 });

        // T形刀	D1R0.2	12	60	D1R0.2	1	6	12	12	6	4	0.2	0	1	1	1	0	0	0	100	500	500	0	0	0
        tools.Add(new Tool() { ToolName = "D1R0.2", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 12, AdjustRegister = 12, CutcomRegister = 12, Diameter = 1, Length = 6, FluteLength = 6, Flutes = 4, LowerRadius = 0.2 });

        // 球铣刀	R0.5	15	60	R0.5	1	6	15	15	6	4	0.5	0	1	1	1	0	0	0	100	500	300	0	0	0
        tools.Add(new Tool() { ToolName = "R0.5", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 15, AdjustRegister = 15, CutcomRegister = 15, Diameter = 1, Length = 6, FluteLength = 6, Flutes = 4, LowerRadius = 0.5 });

        // 球铣刀	R0.3	16	60	R0.3	0.6	6	16	16	6	4	0.3	0	1	1	1	0	0	0	200	1500	800	0	0	0
        tools.Add(new Tool() { ToolName = "R0.3", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 16, AdjustRegister = 16, CutcomRegister = 16, Diameter = 0.6, Length = 6, FluteLength = 6, Flutes = 4, LowerRadius = 0.3 });

        // 铣刀	D6	17	60	D6	6	35	17	17	35	4	0	0	1	1	1	0	0	0	100	1500	1000	0	0	0
        tools.Add(new Tool() { ToolName = "D6", ToolType = ToolTypeEnum.MILL, ToolNumber = 17, AdjustRegister = 17, CutcomRegister = 17, Diameter = 6, Length = 35, FluteLength = 35, Flutes = 4 });

        // T形刀	D6R0.5	18	60	D6R0.5	6	35	18	18	35	4	0.5	0	1	1	1	0	0	0	100	1000	800	0	0	0
        tools.Add(new Tool() { ToolName = "D6R0.5", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 18, AdjustRegister = 18, CutcomRegister = 18, Diameter = 6, Length = 35, FluteLength = 35, Flutes = 4, LowerRadius = 0.5 });

        // 铣刀	D8	19	60	D8	8	45	19	19	45	4	0	0	1	1	1	0	0	0	200	1500	1500	0	0	0
        tools.Add(new Tool() { ToolName = "D8", ToolType = ToolTypeEnum.MILL, ToolNumber = 19, AdjustRegister = 19, CutcomRegister = 19, Diameter = 8, Length = 45, FluteLength = 45, Flutes = 4 });

        // T形刀	D8R0.5	20	60	D8R0.5	8	45	20	20	45	4	0.5	0	1	1	1	0	0	0	200	1000	1000	0	0	0
        tools.Add(new Tool() { ToolName = "D8R0.5", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 20, AdjustRegister = 20, CutcomRegister = 20, Diameter = 8, Length = 45, FluteLength = 45, Flutes = 4, LowerRadius = 0.5 });

        // 铣刀	D4	21	60	D4	4	25	21	21	25	4	0	0	1	1	1	0	0	0	200	1500	1500	0	0	0
        tools.Add(new Tool() { ToolName = "D4", ToolType = ToolTypeEnum.MILL, ToolNumber = 21, AdjustRegister = 21, CutcomRegister = 21, Diameter = 4, Length = 25, FluteLength = 25, Flutes = 4 });

        // 铣刀	D3	22	60	D3	3	9	22	22	9	4	0	0	1	1	1	0	0	0	150	1200	1200	0	0	0
        tools.Add(new Tool() { ToolName = "D3", ToolType = ToolTypeEnum.MILL, ToolNumber = 22, AdjustRegister = 22, CutcomRegister = 22, Diameter = 3, Length = 9, FluteLength = 9, Flutes = 4 });

        // 铣刀	D2	23	60	1/2	2	10	23	23	10	4	0	0	1	1	1	0	0	0	100	1500	1200	0	0	0
        tools.Add(new Tool() { ToolName = "D2", ToolType = ToolTypeEnum.MILL, ToolNumber = 23, AdjustRegister = 23, CutcomRegister = 23, Diameter = 2, Length = 10, FluteLength = 10, Flutes = 4 });

        // 铣刀	D1	24	60	D1	1	6	24	24	6	4	0	0	1	1	1	0	0	0	100	800	500	0	0	0
        tools.Add(new Tool() { ToolName = "D1", ToolType = ToolTypeEnum.MILL, ToolNumber = 24, AdjustRegister = 24, CutcomRegister = 24, Diameter = 1, Length = 6, FluteLength = 6, Flutes = 4 });

        // 铣刀	D0.5	25	60	D0.5	0.5	4	25	25	4	4	0	0	1	1	1	0	0	0	100	300	200	0	0	0
        tools.Add(new Tool() { ToolName = "D0.5", ToolType = ToolTypeEnum.MILL, ToolNumber = 25, AdjustRegister = 25, CutcomRegister = 25, Diameter = 0.5, Length = 4, FluteLength = 4, Flutes = 4 });

        // 铣刀	D0.3	26	60	D0.3	0.3	1	26	26	1	4	0	0	1	1	1	0	0	0	100	300	150	0	0	0
        tools.Add(new Tool() { ToolName = "D0.3", ToolType = ToolTypeEnum.MILL, ToolNumber = 26, AdjustRegister = 26, CutcomRegister = 26, Diameter = 0.3, Length = 1, FluteLength = 1, Flutes = 4 });

        // T形刀	D3R0.2	27	60	D3R0.2	3	9	27	27	9	4	0.2	0	1	1	1	0	0	0	100	800	800	0	0	0	
        tools.Add(new Tool() { ToolName = "D3R0.2", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 27, AdjustRegister = 27, CutcomRegister = 27, Diameter = 3, Length = 9, FluteLength = 9, Flutes = 4, LowerRadius = 0.2 });

        // 球铣刀	R0.2	28	60	R0.2	0.4	2	28	28	2	4	0.2	0	1	1	1	0	0	0	100	300	150	0	0	0
        tools.Add(new Tool() { ToolName = "R0.2", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 28, AdjustRegister = 28, CutcomRegister = 28, Diameter = 0.4, Length = 2, FluteLength = 2, Flutes = 4, LowerRadius = 0.2 });

        // 铣刀	D12_R	30	60	D12_R	12	45	30	30	45	4	0	0	1	1	1	0	0	0	200	1200	1200	0	0	0	
        tools.Add(new Tool() { ToolName = "D12_R", ToolType = ToolTypeEnum.MILL, ToolNumber = 30, AdjustRegister = 30, CutcomRegister = 30, Diameter = 12, Length = 45, FluteLength = 45, Flutes = 4 });

        // T形刀	D1R0.05	31	60	D1R0.05	1	2	31	31	2	4	0.05	0	1	1	1	0	0	0	100	300	300	0	0	0	
        tools.Add(new Tool() { ToolName = "D1R0.05", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 31, AdjustRegister = 31, CutcomRegister = 31, Diameter = 1, Length = 2, FluteLength = 2, Flutes = 4, LowerRadius = 0.05 });

        // 球铣刀	R0.25	32	60	R0.25	0.5	2	32	32	2	4	0.25	0	1	1	1	0	0	0	100	500	300	0	0	0	
        tools.Add(new Tool() { ToolName = "R0.25", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 32, AdjustRegister = 32, CutcomRegister = 32, Diameter = 0.5, Length = 2, FluteLength = 2, Flutes = 4, LowerRadius = 0.25 });

        // 铣刀	D0. 4	33	60	D0.4	0.4	2	33	33	2	4	0	0	1	1	1	0	0	0	100	300	300	0	0	0	
        tools.Add(new Tool() { ToolName = "D0.4", ToolType = ToolTypeEnum.MILL, ToolNumber = 33, AdjustRegister = 33, CutcomRegister = 33, Diameter = 0.4, Length = 2, FluteLength = 2, Flutes = 4 });

        // T形刀	D1R0.2	34	60	D1R0.2	1	10	34	34	10	4	0.2	0	1	1	1	0	0	0	100	500	500	0	0	0	
        tools.Add(new Tool() { ToolName = "D1R0.2_10L", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 34, AdjustRegister = 34, CutcomRegister = 34, Diameter = 1, Length = 10, FluteLength = 10, Flutes = 4, LowerRadius = 0.2 });

        // T形刀	D1R0.2	35	60	D1R0.2	1	15	35	35	15	4	0.2	0	1	1	1	0	0	0	100	500	500	0	0	0	
        tools.Add(new Tool() { ToolName = "D1R0.2_15L", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 35, AdjustRegister = 35, CutcomRegister = 35, Diameter = 1, Length = 15, FluteLength = 15, Flutes = 4, LowerRadius = 0.2 });


        // 铣刀	D1_R		1	10	D1_R	1	10	10	10	10	4	0	0	1	1	1	0	0	0	100	800	300	0	0	0
        tools.Add(new Tool() { ToolName = "D1_R_10L", ToolType = ToolTypeEnum.MILL, ToolNumber = 36, AdjustRegister = 36, CutcomRegister = 36, Diameter = 1, Length = 10, FluteLength = 10, Flutes = 4 });

        // 铣刀	D1_R		1	15	D1_R	1	15	10	10	15	4	0	0	1	1	1	0	0	0	100	800	300	0	0	0
        tools.Add(new Tool() { ToolName = "D1_R_15L", ToolType = ToolTypeEnum.MILL, ToolNumber = 37, AdjustRegister = 37, CutcomRegister = 37, Diameter = 1, Length = 15, FluteLength = 15, Flutes = 4 });

        // 铣刀	D0.6(R1)	0.6	10	D0.6	0.6	10	0.6	0.6	10	4	0	0	1	1	1	0	0	0	100	400	300	0	0	0
        tools.Add(new Tool() { ToolName = "D0.6_R_10L", ToolType = ToolTypeEnum.MILL, ToolNumber = 38, AdjustRegister = 38, CutcomRegister = 38, Diameter = 0.6, Length = 10, FluteLength = 10, Flutes = 4 });

        // 铣刀	D2_R		1	15	D2_R	2	15	8	8	15	4	0	0	1	1	1	0	0	0	100	1300	500	0	0	0
        tools.Add(new Tool() { ToolName = "D2_R_15L", ToolType = ToolTypeEnum.MILL, ToolNumber = 39, AdjustRegister = 39, CutcomRegister = 39, Diameter = 2, Length = 15, FluteLength = 15, Flutes = 4 });

        // T形刀	D2R0.2	40	60	D2R0.2	2	15	9	9	15	4	0.2	0	1	1	1	0	0	0	200	1000	1200	0	0	0
        tools.Add(new Tool() { ToolName = "D2R0.2_15L", ToolType = ToolTypeEnum.T_CUTTER, ToolNumber = 40, AdjustRegister = 40, CutcomRegister = 40, Diameter = 2, Length = 15, FluteLength = 15, Flutes = 4, LowerRadius = 0.2 });

        // 球铣刀	R0.5	41	60	R0.5	1	10	15	15	10	4	0.5	0	1	1	1	0	0	0	100	500	300	0	0	0
        tools.Add(new Tool() { ToolName = "R0.5_10L", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 41, AdjustRegister = 41, CutcomRegister = 41, Diameter = 1, Length = 10, FluteLength = 10, Flutes = 4, LowerRadius = 0.5 });

        // 球铣刀	R0.5	42	60	R0.5	1	15	41	41	15	4	0.5	0	1	1	1	0	0	0	100	500	300	0	0	0
        tools.Add(new Tool() { ToolName = "R0.5_15L", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 42, AdjustRegister = 42, CutcomRegister = 42, Diameter = 1, Length = 15, FluteLength = 15, Flutes = 4, LowerRadius = 0.5 });

        // 球铣刀	R0.3_10L	43	60	R0.3	0.6	10	43	43	10	4	0.3	0	1	1	1	0	0	0	200	1500	800	0	0	0
        tools.Add(new Tool() { ToolName = "R0.3_10L", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 43, AdjustRegister = 43, CutcomRegister = 43, Diameter = 0.6, Length = 10, FluteLength = 10, Flutes = 4, LowerRadius = 0.3 });

        // 球铣刀	R1_15L	44	60	R1	2	15	44	44	15	4	1	0	1	1	1	0	0	0	200	1500	800	0	0	0
        tools.Add(new Tool() { ToolName = "R1_15L", ToolType = ToolTypeEnum.BALL_MILL, ToolNumber = 44, AdjustRegister = 44, CutcomRegister = 44, Diameter = 2, Length = 15, FluteLength = 15, Flutes = 4, LowerRadius = 1 });

        // 铣刀	D5	99	60	D5	5	50	99	99	50	4	0	0	1	1	1	0	0	0	200	1500	1500	0	0	0
        tools.Add(new Tool() { ToolName = "D5", ToolType = ToolTypeEnum.MILL, ToolNumber = 99, AdjustRegister = 99, CutcomRegister = 99, Diameter = 5, Length = 50, FluteLength = 50, Flutes = 4 });

        // 铣刀	D1-CK	98	60	D1-CK	1.3	45	98	98	45	4	0	0	1	1	1	0	0	0	100	800	300	0	0	0
        tools.Add(new Tool() { ToolName = "D1-CK", ToolType = ToolTypeEnum.MILL, ToolNumber = 98, AdjustRegister = 98, CutcomRegister = 98, Diameter = 1.3, Length = 45, FluteLength = 45, Flutes = 4 });

        // 铣刀	D2-CK	97	60	D2-CK	2.3	45	97	97	45	4	0	0	1	1	1	0	0	0	100	400	300	0	0	0
        tools.Add(new Tool() { ToolName = "D2-CK", ToolType = ToolTypeEnum.MILL, ToolNumber = 97, AdjustRegister = 97, CutcomRegister = 97, Diameter = 2.3, Length = 45, FluteLength = 45, Flutes = 4 });

        // 铣刀	D4-CK	96	60	D4-CK	4.3	45	96	96	45	4	0	0	1	1	1	0	0	0	100	1300	500	0	0	0
        tools.Add(new Tool() { ToolName = "D4-CK", ToolType = ToolTypeEnum.MILL, ToolNumber = 96, AdjustRegister = 96, CutcomRegister = 96, Diameter = 4.3, Length = 45, FluteLength = 45, Flutes = 4 });

        // 铣刀	D12-CK	95	60	D12-CK	12.3	45	95	95	45	4	0	0	1	1	1	0	0	0	200	1000	1200	0	0	0
        tools.Add(new Tool() { ToolName = "D12-CK", ToolType = ToolTypeEnum.MILL, ToolNumber = 95, AdjustRegister = 95, CutcomRegister = 95, Diameter = 12.3, Length = 45, FluteLength = 45, Flutes = 4 });

        // 铣刀	D14-CK	94	60	D14-CK	14.3	45	94	94	45	4	0	0	1	1	1	0	0	0	200	500	300	0	0	0
        tools.Add(new Tool() { ToolName = "D14-CK", ToolType = ToolTypeEnum.MILL, ToolNumber = 94, AdjustRegister = 94, CutcomRegister = 94, Diameter = 14.3, Length = 45, FluteLength = 45, Flutes = 4 });

        // 铣刀	D25-CK	93	60	D25-CK	2.5	45	93	93	45	4	0	0	1	1	1	0	0	0	100	300	300	0	0	0
        tools.Add(new Tool() { ToolName = "D25-CK", ToolType = ToolTypeEnum.MILL, ToolNumber = 93, AdjustRegister = 93, CutcomRegister = 93, Diameter = 2.5, Length = 45, FluteLength = 45, Flutes = 4 });


        // The list comes back in insertion order, which is not ToolNumber order. The numbers run 1
        // to 12, then 15 to 28, then 30 to 44, then 99, and then 98 down to 93. A caller that
        // needs sorted order, or a lookup by number, has to sort or search the list itself. No two
        // entries share a ToolNumber. In every BALL_MILL entry LowerRadius is half the Diameter;
        // for example, R0.3 has Diameter 0.6 and LowerRadius 0.3. The T_CUTTER entries carry
        // smaller values, such as 0.2 on Diameter 4. KEZI is the only MILL entry that sets
        // LowerRadius.
        return tools;
    }

    /// <summary>
    /// 刀柄
    /// </summary>
    /// <returns></returns>
    public static List<Holder> InitHolders()
    {
        // Holders are added in helper order, InitHolder1 through InitHolder32, so each holder's
        // index in the result is its helper's number minus one. BT40-28-L73 sits at index 0 and
        // SLD10-L250 at index 31. Each block is wrapped in its own braces so that the local name
        // holder can be declared again in the next block without a clash.
        var holders = new List<Holder>();
        {
            // 刀柄	BT40-28-L73
            Holder holder = new Holder() { HolderName = "BT40-28-L73" };
            // AddRange copies the section references from the helper's new list into
            // HolderSections, which therefore must already be a usable list on a newly built
            // Holder. The HolderName stored on each section is set inside the helper. It is not
            // taken from this holder's HolderName; here the sections carry "BT30-15-L60".
            holder.HolderSections.AddRange(InitHolder1());
            // The holder is added only after its sections are filled, so every holder in the
            // returned list already holds its full section list.
            holders.Add(holder);
        }

        {
            // 刀柄	BT30-15-L60
            Holder holder = new Holder() { HolderName = "BT30-15-L60" };
            // InitHolder2 returns the same ten section values as InitHolder1, built as separate
            // objects. This holder and the first therefore have equal geometry, and either can be
            // edited without changing the other.
            holder.HolderSections.AddRange(InitHolder2());
            // The list position here is index 1, following the pattern that the index equals the
            // helper number minus one.
            holders.Add(holder);
        }

        {
            // 刀柄	BT40-30-L120
            Holder holder = new Holder() { HolderName = "BT40-30-L120" };
            // InitHolder3 supplies a 30-diameter cylinder, 120 long, as step 1, followed by the
            // same body sections from step 3 onward that InitHolder4 and InitHolder5 use.
            holder.HolderSections.AddRange(InitHolder3());
            // The position here is index 2. Any code that relies on position rather than
            // HolderName will see a different holder if blocks are reordered or inserted.
            holders.Add(holder);
        }

        {
            // 刀柄	BT40-35-L73
            Holder holder = new Holder() { HolderName = "BT40-35-L73" };
            // InitHolder4's first section is a straight cylinder of diameter 35 and length 73, the
            // same 73 that appears in this holder's name.
            holder.HolderSections.AddRange(InitHolder4());
            // The position here is index 3.
            holders.Add(holder);
        }

        {
            // 刀柄	BT40-42-L93
            Holder holder = new Holder() { HolderName = "BT40-42-L93" };
            // InitHolder5 is the one shown helper whose first section tapers slightly along its
            // whole length, widening from 41 to 43.597.
            holder.HolderSections.AddRange(InitHolder5());
            // The position here is index 4. This is the last holder whose sections are built in
            // this part of the class.
            holders.Add(holder);
        }

        {
            // 刀柄	BT40-50-L70
            Holder holder = new Holder() { HolderName = "BT40-50-L70" };
            // The pattern is the same: the helper's list becomes this holder's sections, in the
            // order the helper returns them.
            holder.HolderSections.AddRange(InitHolder6());
            // The position here is index 5.
            holders.Add(holder);
        }

        {
            // 刀柄	BT40-L10
            Holder holder = new Holder() { HolderName = "BT40-L10" };
            // InitHolder7 fills the sections for BT40-L10.
            holder.HolderSections.AddRange(InitHolder7());
            // The position here is index 6.
            holders.Add(holder);
        }

        {
            // 刀柄	BT40-L90-SDC
            Holder holder = new Holder() { HolderName = "BT40-L90-SDC" };
            // InitHolder8 fills the sections for BT40-L90-SDC.
            holder.HolderSections.AddRange(InitHolder8());
            // The position here is index 7.
            holders.Add(holder);
        }

        {
            // 刀柄	BT40-L200-SDC
            Holder holder = new Holder() { HolderName = "BT40-L200-SDC" };
            // InitHolder9 fills the sections for BT40-L200-SDC.
            holder.HolderSections.AddRange(InitHolder9());
            // The position here is index 8.
            holders.Add(holder);
        }

        {
            // 刀柄	BT50-30-L60
            Holder holder = new Holder() { HolderName = "BT50-30-L60" };
            // From this block onward the names start with BT50. Each block still pairs one name
            // with one helper.
            holder.HolderSections.AddRange(InitHolder10());
            // The position here is index 9.
            holders.Add(holder);
        }

        {
            // 刀柄	BT50-42-L150
            Holder holder = new Holder() { HolderName = "BT50-42-L150" };
            // InitHolder11 fills the sections for BT50-42-L150.
            holder.HolderSections.AddRange(InitHolder11());
            // The position here is index 10.
            holders.Add(holder);
        }

        {
            // 刀柄	BT50-46-L150
            Holder holder = new Holder() { HolderName = "BT50-46-L150" };
            // InitHolder12 and InitHolder13 are separate helpers, even though their holder names
            // differ only by the trailing -8.
            holder.HolderSections.AddRange(InitHolder12());
            // The position here is index 11.
            holders.Add(holder);
        }

        {
            // 刀柄	BT50-46-L150-8
            Holder holder = new Holder() { HolderName = "BT50-46-L150-8" };
            // InitHolder13 fills the sections for BT50-46-L150-8.
            holder.HolderSections.AddRange(InitHolder13());
            // The position here is index 12.
            holders.Add(holder);
        }

        {
            // 刀柄	BT50-L10
            Holder holder = new Holder() { HolderName = "BT50-L10" };
            // InitHolder14 fills the sections for BT50-L10.
            holder.HolderSections.AddRange(InitHolder14());
            // The position here is index 13.
            holders.Add(holder);
        }

        {
            // 刀柄	BT50-L90-SDC
            Holder holder = new Holder() { HolderName = "BT50-L90-SDC" };
            // InitHolder15 fills the sections for BT50-L90-SDC.
            holder.HolderSections.AddRange(InitHolder15());
            // The position here is index 14.
            holders.Add(holder);
        }

        {
            // 刀柄	D4-0.5-L73
            Holder holder = new Holder() { HolderName = "D4-0.5-L73" };
            // The D4 holders run from InitHolder16 to InitHolder20, one helper each.
            holder.HolderSections.AddRange(InitHolder16());
            // The position here is index 15.
            holders.Add(holder);
        }

        {
            // 刀柄	D4-1.5-L73
            Holder holder = new Holder() { HolderName = "D4-1.5-L73" };
            // InitHolder17 fills the sections for D4-1.5-L73.
            holder.HolderSections.AddRange(InitHolder17());
            // The position here is index 16.
            holders.Add(holder);
        }

        {
            // 刀柄	D4-1-L73
            Holder holder = new Holder() { HolderName = "D4-1-L73" };
            // Blocks are in call order, not name order: D4-1-L73 comes after D4-1.5-L73.
            holder.HolderSections.AddRange(InitHolder18());
            // The position here is index 17.
            holders.Add(holder);
        }

        {
            // 刀柄	D4-2-L73
            Holder holder = new Holder() { HolderName = "D4-2-L73" };
            // InitHolder19 fills the sections for D4-2-L73.
            holder.HolderSections.AddRange(InitHolder19());
            // The position here is index 18.
            holders.Add(holder);
        }

        {
            // 刀柄	D4-3-L73
            Holder holder = new Holder() { HolderName = "D4-3-L73" };
            // InitHolder20 fills the sections for D4-3-L73.
            holder.HolderSections.AddRange(InitHolder20());
            // The position here is index 19.
            holders.Add(holder);
        }

        {
            // 刀柄	D13-L100
            Holder holder = new Holder() { HolderName = "D13-L100" };
            // The D13 to D26 holders use helpers InitHolder21 to InitHolder24.
            holder.HolderSections.AddRange(InitHolder21());
            // The position here is index 20.
            holders.Add(holder);
        }

        {
            // 刀柄	D16-L100
            Holder holder = new Holder() { HolderName = "D16-L100" };
            // InitHolder22 fills the sections for D16-L100.
            holder.HolderSections.AddRange(InitHolder22());
            // The position here is index 21.
            holders.Add(holder);
        }

        {
            // 刀柄	D23-L100
            Holder holder = new Holder() { HolderName = "D23-L100" };
            // InitHolder23 fills the sections for D23-L100.
            holder.HolderSections.AddRange(InitHolder23());
            // The position here is index 22.
            holders.Add(holder);
        }

        {
            // 刀柄	D26-L100
            Holder holder = new Holder() { HolderName = "D26-L100" };
            // InitHolder24 fills the sections for D26-L100.
            holder.HolderSections.AddRange(InitHolder24());
            // The position here is index 23.
            holders.Add(holder);
        }

        {
            // 刀柄	D40-L35
            Holder holder = new Holder() { HolderName = "D40-L35" };
            // InitHolder25 fills the sections for D40-L35.
            holder.HolderSections.AddRange(InitHolder25());
            // The position here is index 24.
            holders.Add(holder);
        }

        {
            // 刀柄	R10-L160
            Holder holder = new Holder() { HolderName = "R10-L160" };
            // The three R10 holders use InitHolder26 to InitHolder28, in order of the length in
            // their names.
            holder.HolderSections.AddRange(InitHolder26());
            // The position here is index 25.
            holders.Add(holder);
        }

        {
            // 刀柄	R10-L190
            Holder holder = new Holder() { HolderName = "R10-L190" };
            // InitHolder27 fills the sections for R10-L190.
            holder.HolderSections.AddRange(InitHolder27());
            // The position here is index 26.
            holders.Add(holder);
        }

        {
            // 刀柄	R10-L250
            Holder holder = new Holder() { HolderName = "R10-L250" };
            // InitHolder28 fills the sections for R10-L250.
            holder.HolderSections.AddRange(InitHolder28());
            // The position here is index 27.
            holders.Add(holder);
        }

        {
            // 刀柄	SLD8-L150
            Holder holder = new Holder() { HolderName = "SLD8-L150" };
            // The SLD holders take the last four helpers, InitHolder29 to InitHolder32.
            holder.HolderSections.AddRange(InitHolder29());
            // The position here is index 28.
            holders.Add(holder);
        }

        {
            // 刀柄	SLD8-L200
            Holder holder = new Holder() { HolderName = "SLD8-L200" };
            // InitHolder30 fills the sections for SLD8-L200.
            holder.HolderSections.AddRange(InitHolder30());
            // The position here is index 29.
            holders.Add(holder);
        }

        {
            // 刀柄	SLD10-L150
            Holder holder = new Holder() { HolderName = "SLD10-L150" };
            // InitHolder31 fills the sections for SLD10-L150.
            holder.HolderSections.AddRange(InitHolder31());
            // The position here is index 30.
            holders.Add(holder);
        }

        {
            // 刀柄	SLD10-L250
            Holder holder = new Holder() { HolderName = "SLD10-L250" };
            // This is the last block. Adding a holder means adding a new block and a new helper,
            // and leaving the existing indices unchanged if nothing else is reordered.
            holder.HolderSections.AddRange(InitHolder32());
            // The position here is index 31, the final entry.
            holders.Add(holder);
        }

        // Each call rebuilds all 32 holders and calls every helper once. A caller that needs the
        // catalogue repeatedly can keep this result rather than paying for the rebuild again.
        return holders;
    }

    /// <summary>
    /// 刀柄1
    /// </summary>
    /// <returns></returns>
    public static List<HolderSection> InitHolder1()
    {
        // Ten sections are added with StepID 1 to 10 in ascending order. A section with equal
        // lower and upper diameters has TaperAngle 0. Otherwise the angle is entered by hand and
        // matches atan of half the diameter change over the section's Length, in degrees. For step
        // 1, (20 - 15) / 2 = 2.5, and atan(2.5 / 60) ≈ 2.386. For step 6 the section narrows from
        // 35 to 22.109 over 45, which gives atan(-6.4455 / 45) ≈ -8.151. A negative angle
        // therefore means the section gets narrower toward the upper end. The ten lengths add up
        // to 173.
        List<HolderSection> sections = new List<HolderSection>();
        // 刀柄	BT30-15-L60	1	15	60	20	2.386	1
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 1, LowerDiameter = 15, Length = 60, UpperDiameter = 20, TaperAngle = 2.386, CornerRadius = 1 });
        // 刀柄	BT30-15-L60	2	20	8	45	57.381	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 2, LowerDiameter = 20, Length = 8, UpperDiameter = 45, TaperAngle = 57.381, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	3	45	8	45	0	1
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 3, LowerDiameter = 45, Length = 8, UpperDiameter = 45, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT30-15-L60	4	35	6	35	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 4, LowerDiameter = 35, Length = 6, UpperDiameter = 35, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	5	45	11	45	0	1
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 5, LowerDiameter = 45, Length = 11, UpperDiameter = 45, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT30-15-L60	6	35	45	22.109	-8.151	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 6, LowerDiameter = 35, Length = 45, UpperDiameter = 22.109, TaperAngle = -8.151, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	7	22	5	22	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 7, LowerDiameter = 22, Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	8	10	20	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 8, LowerDiameter = 10, Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	9	10	5	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 9, LowerDiameter = 10, Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	10	15	5	15	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 10, LowerDiameter = 15, Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
        // The list is returned in StepID order. Neighbouring sections need not share a diameter
        // where they meet: step 3 ends at 45 and step 4 begins at 35. Code that walks the list
        // must take each section's own LowerDiameter rather than carrying over the previous
        // section's UpperDiameter.
        return sections;
    }

    /// <summary>
    /// 刀柄2
    /// </summary>
    /// <returns></returns>
    public static List<HolderSection> InitHolder2()
    {
        // The values, including the HolderName "BT30-15-L60" on every section, repeat those of
        // InitHolder1 row for row. Step 2 shows the steep case: the diameter goes from 20 to 45
        // over 8, so the half-change is 12.5, and atan(12.5 / 8) = atan(1.5625) ≈ 57.381.
        List<HolderSection> sections = new List<HolderSection>();
        // 刀柄	BT30-15-L60	1	15	60	20	2.386	1
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 1, LowerDiameter = 15, Length = 60, UpperDiameter = 20, TaperAngle = 2.386, CornerRadius = 1 });
        // 刀柄	BT30-15-L60	2	20	8	45	57.381	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 2, LowerDiameter = 20, Length = 8, UpperDiameter = 45, TaperAngle = 57.381, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	3	45	8	45	0	1
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 3, LowerDiameter = 45, Length = 8, UpperDiameter = 45, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT30-15-L60	4	35	6	35	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 4, LowerDiameter = 35, Length = 6, UpperDiameter = 35, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	5	45	11	45	0	1
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 5, LowerDiameter = 45, Length = 11, UpperDiameter = 45, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT30-15-L60	6	35	45	22.109	-8.151	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 6, LowerDiameter = 35, Length = 45, UpperDiameter = 22.109, TaperAngle = -8.151, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	7	22	5	22	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 7, LowerDiameter = 22, Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	8	10	20	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 8, LowerDiameter = 10, Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	9	10	5	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 9, LowerDiameter = 10, Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT30-15-L60	10	15	5	15	0	0
        sections.Add(new HolderSection() { HolderName = "BT30-15-L60", StepID = 10, LowerDiameter = 15, Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
        // The list holds new objects on each call, so changing them leaves both InitHolder1's
        // output and later calls untouched.
        return sections;
    }

    /// <summary>
    /// 刀柄3
    /// </summary>
    /// <returns></returns>
    public static List<HolderSection> InitHolder3()
    {
        // Step 1 is a plain cylinder of diameter 30 and length 120, with TaperAngle 0 and
        // CornerRadius 1. Step 2 widens from 30 to 44.007 over 8, so the half-change is 7.0035,
        // and atan(7.0035 / 8) ≈ 41.2. Step 6 narrows from 45 to 22.109 over 60, and atan(-11.4455
        // / 60) ≈ -10.8. The ten lengths add up to 248.
        List<HolderSection> sections = new List<HolderSection>();
        // 刀柄	BT40-30-L120	1	30	120	30	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 1, LowerDiameter = 30, Length = 120, UpperDiameter = 30, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-30-L120	2	30	8	44.007	41.2	0
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 2, LowerDiameter = 30, Length = 8, UpperDiameter = 44.007, TaperAngle = 41.2, CornerRadius = 0 });
        // 刀柄	BT40-30-L120	3	63	8	63	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 3, LowerDiameter = 63, Length = 8, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-30-L120	4	53	6	53	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 4, LowerDiameter = 53, Length = 6, UpperDiameter = 53, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-30-L120	5	63	11	63	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 5, LowerDiameter = 63, Length = 11, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-30-L120	6	45	60	22.109	-10.8	0
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 6, LowerDiameter = 45, Length = 60, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0 });
        // 刀柄	BT40-30-L120	7	22	5	22	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 7, LowerDiameter = 22, Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-30-L120	8	10	20	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 8, LowerDiameter = 10, Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-30-L120	9	10	5	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 9, LowerDiameter = 10, Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-30-L120	10	15	5	15	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-30-L120", StepID = 10, LowerDiameter = 15, Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
        // Steps 3 to 10 here have the same values as steps 3 to 10 in InitHolder4 and InitHolder5.
        // A change to one of those shared sections has to be made in each helper separately.
        return sections;
    }

    /// <summary>
    /// 刀柄4
    /// </summary>
    /// <returns></returns>
    public static List<HolderSection> InitHolder4()
    {
        // Step 2 widens from 35 to 51 over a length of 8. The half-change is 8, so the ratio is
        // exactly 1 and the angle is exactly 45. The first section's length of 73 is the longest
        // in this list, and the ten lengths add up to 201.
        List<HolderSection> sections = new List<HolderSection>();
        // 刀柄	BT40-35-L73	1	35	73	35	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 1, LowerDiameter = 35, Length = 73, UpperDiameter = 35, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-35-L73	2	35	8	51	45	0
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 2, LowerDiameter = 35, Length = 8, UpperDiameter = 51, TaperAngle = 45, CornerRadius = 0 });
        // 刀柄	BT40-35-L73	3	63	8	63	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 3, LowerDiameter = 63, Length = 8, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-35-L73	4	53	6	53	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 4, LowerDiameter = 53, Length = 6, UpperDiameter = 53, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-35-L73	5	63	11	63	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 5, LowerDiameter = 63, Length = 11, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-35-L73	6	45	60	22.109	-10.8	0
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 6, LowerDiameter = 45, Length = 60, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0 });
        // 刀柄	BT40-35-L73	7	22	5	22	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 7, LowerDiameter = 22, Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-35-L73	8	10	20	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 8, LowerDiameter = 10, Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-35-L73	9	10	5	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 9, LowerDiameter = 10, Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-35-L73	10	15	5	15	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-35-L73", StepID = 10, LowerDiameter = 15, Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
        // The sections come back in StepID order, 1 through 10.
        return sections;
    }

    /// <summary>
    /// 刀柄5
    /// </summary>
    /// <returns></returns>
    public static List<HolderSection> InitHolder5()
    {
        // Step 1 tapers gently from 41 to 43.597 over 93, giving atan(1.2985 / 93) ≈ 0.8, and has
        // CornerRadius 1. Step 2 goes from 43.5 to 48.998 over 3, giving atan(2.749 / 3) ≈ 42.5.
        // Step 6 matches InitHolder3 and InitHolder4 at -10.8. The ten lengths add up to 216.
        List<HolderSection> sections = new List<HolderSection>();
        // 刀柄	BT40-42-L93	1	41	93	43.597	0.8	1
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 1, LowerDiameter = 41, Length = 93, UpperDiameter = 43.597, TaperAngle = 0.8, CornerRadius = 1 });
        // 刀柄	BT40-42-L93	2	43.5	3	48.998	42.5	0
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 2, LowerDiameter = 43.5, Length = 3, UpperDiameter = 48.998, TaperAngle = 42.5, CornerRadius = 0 });
        // 刀柄	BT40-42-L93	3	63	8	63	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 3, LowerDiameter = 63, Length = 8, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-42-L93	4	53	6	53	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 4, LowerDiameter = 53, Length = 6, UpperDiameter = 53, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-42-L93	5	63	11	63	0	1
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 5, LowerDiameter = 63, Length = 11, UpperDiameter = 63, TaperAngle = 0, CornerRadius = 1 });
        // 刀柄	BT40-42-L93	6	45	60	22.109	-10.8	0
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 6, LowerDiameter = 45, Length = 60, UpperDiameter = 22.109, TaperAngle = -10.8, CornerRadius = 0 });
        // 刀柄	BT40-42-L93	7	22	5	22	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 7, LowerDiameter = 22, Length = 5, UpperDiameter = 22, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-42-L93	8	10	20	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 8, LowerDiameter = 10, Length = 20, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-42-L93	9	10	5	10	0	0
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 9, LowerDiameter = 10, Length = 5, UpperDiameter = 10, TaperAngle = 0, CornerRadius = 0 });
        // 刀柄	BT40-42-L93	10	15	5	15	0	0	
        sections.Add(new HolderSection() { HolderName = "BT40-42-L93", StepID = 10, LowerDiameter = 15, Length = 5, UpperDiameter = 15, TaperAngle = 0, CornerRadius = 0 });
        // This is the last helper built in this part of the class. Like the others, it returns a
        // new list in StepID order, with StepID 1 first.
        return sections;
    }






}
