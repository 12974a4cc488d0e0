using DormeTia;
using System;

namespace GalnoZo.Config
{
    /// <summary>
    /// Selects what a label on a drawing view shows, from a part attribute or QR code to paths,
    /// layers, workpiece settings and cut time. Values are implicit and run from Property = 0 to
    /// WorkpieceType = 17 in declaration order, so inserting or reordering members renumbers every
    /// later one wherever the number is kept. The displayed text comes from the attribute, not the
    /// member name, so a label can differ from its name: Property shows as Attribute.
    /// </summary>
    public enum ViewLableTypeEnum
    {
        //日文 プロパティ
        //中文 属性 
        //英文 Attribute 
        [MultilingualAttribute("Attribute", "属性", "Attribute", "プロパティ")]
        Property,

        //日文 QRコード      
        //中文 二维码      
        //英文 QRCode
        [MultilingualAttribute("QRCode", "二维码", "QRCode", "QRコード")]
        NumberQRCodde,

        //日文 日付        
        //中文 日期        
        //英文 Date        
        [MultilingualAttribute("Date", "日期", "Date", "日付")]
        Date,

        //日文 属性タグ
        //中文 页码     
        //英文 Page Number     
        [MultilingualAttribute("Page Number", "页码", "Page Number", "属性タグ")]
        PageNumber,

        //日文 地図製作者
        //中文 制图员
        //英文 Mapper
        [MultilingualAttribute("Mapper", "制图员", "Mapper", "地図製作者")]
        Mapper,

        //日文 関連部品
        //中文 相关零件  
        //英文 Mold Parts  
        [MultilingualAttribute("Mold Parts", "相关零件", "Mold Parts", "関連部品")]
        MoldParts,

        //Coordinate Table
        [MultilingualAttribute("Coordinate Table", "坐标表", "Coordinate Table", "属性タグ")]
        Coordinate,

        //日文 ウィジェットパス
        //中文 部件路径
        //英文 Part path
        [MultilingualAttribute("Part path", "部件路径", "Part path", "ウィジェットパス")]
        PartPath,

        //日文 NCパス
        //中文 NC路径
        //英文 NC path
        [MultilingualAttribute("NC path", "NC路径", "NC path", "NCパス")]
        NCPath,

        //電極の層
        //电极层
        //Electrode layer
        [MultilingualAttribute("Electrode layer", "电极层", "Electrode layer", "電極の層")]
        ElectrodeLayer,

        //パーツレイヤー
        //零件层
        //Part layer
        [MultilingualAttribute("Part layer", "零件层", "Part layer", "パーツレイヤー")]
        PartLayer,

        //マルチボディ電極
        //多齿电极
        //Multi-bodies electrode
        [MultilingualAttribute("Multi-bodies electrode", "多齿电极", "Multi-bodies electrode", "マルチボディ電極")]
        MultiBodiesElectrode,

        //「ワークピース設定 X」
        //工件设定X
        //Workpiece setting X
        [MultilingualAttribute("Workpiece setting X", "工件设定X", "Workpiece setting X", "「ワークピース設定 X」")]
        WorkpieceSettingX,

        //「ワークピース設定 Y」
        //工件设定Y
        //Workpiece setting Y
        [MultilingualAttribute("Workpiece setting Y", "工件设定Y", "Workpiece setting Y", "「ワークピース設定 Y」")]
        WorkpieceSettingY,

        //「ワークピース設定 Z」
        //工件设定Z
        //Workpiece setting Z
        [MultilingualAttribute("Workpiece setting Z", "工件设定Z", "Workpiece setting Z", "「ワークピース設定 Z」")]
        WorkpieceSettingZ,

        //合計カット時間
        //总切割时间 
        //Total Cut time
        [MultilingualAttribute("Total Cut time", "总切割时间 ", "Total Cut time", "合計カット時間")]
        TotalCutTime,

        //ワークサイズ
        //工件尺寸 
        //Workpiece Size
        [MultilingualAttribute("Workpiece Size", "工件尺寸 ", "Workpiece Size", "ワークサイズ")]
        WorkpieceSize,

        //ワークピースのタイプ
        //工件类型 
        //Workpiece Type
        [MultilingualAttribute("Workpiece Type", "工件类型 ", "Workpiece Size", "ワークピースのタイプ")]
        WorkpieceType,

        //标题栏信息 (title block labels: nothing is drawn for them on the check result sheet)
        //Title block information
        [MultilingualAttribute("Title block information", "标题栏信息", "Title block information", "表題欄情報")]
        TitleBlockInformation,

        //通用注释 (plain note with the label's own text)
        [MultilingualAttribute("Generic notes", "通用注释", "Generic notes", "一般注記")]
        GenericNotes,

        //图纸保存路径 (nothing is drawn for it)
        [MultilingualAttribute("Drawing save path", "图纸保存路径", "Drawing save path", "図面保存パス")]
        DrawingSavePath,

        //无 (a new label whose type is not chosen yet)
        [MultilingualAttribute("None", "无", "None", "なし")]
        None,
    }
}
