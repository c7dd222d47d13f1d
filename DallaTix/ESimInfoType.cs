/*
 * Names each ESim setting. The Description is the hashtable key ESimInfo uses, and declaration
 * order decides which text line ESimInfo.Parse assigns to each member.
 */
using System.ComponentModel;

namespace DallaTix
{
    public enum ESimInfoType
    {
        [Description("RefPointX")]
        RefPointX,
        [Description("RefPointY")]
        RefPointY,
        [Description("RelRefPointX")]
        RelRefPointX,
        [Description("RelRefPointY")]
        RelRefPointY,
        [Description("Density")]
        Density,
        /// <summary>
        /// Several keys differ from their member names, such as "IsTopForm" here, so lookups go by
        /// the attribute text. Inserting or reordering members shifts the line every later member
        /// receives.
        /// </summary>
        [Description("IsTopForm")]
        TopFormBackup,
        [Description("jDistance")]
        JDistance,
        [Description("PrintDIR")]
        PrintDirection,
        [Description("ISLTSON")]
        IsLTSOn,
        [Description("XMARGIN")]
        XMargin,
        [Description("CUTBATCH")]
        CutBatch,
        [Description("CUTNLABELBATCH")]
        CutnLabelBatch,
        [Description("CUTPRINT")]
        CutPrint,
        [Description("CUTPOSITION")]
        CutPosition,
        [Description("CUTTER")]
        Cutter,
        [Description("ContFeedDist")]
        ContFeedDistance,
        [Description("P3Offset")]
        P3Offset,
        [Description("InMulMode")]
        InMulMode,
        [Description("CommandsIgnore")]
        CommandsIgnore
    }
}
