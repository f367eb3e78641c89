// Stand-in for the bought USB printer plugin: the enums its calls take.
namespace BelnoRa.PrintBlueToothPlugin
{
    public enum AlignType
    {
        LEFT,
        CENTER,
        RIGHT
    }

    public enum FormatTextType
    {
        TEXT_FORMAT_NORMAL,
        TEXT_FORMAT_HEADER_BOLD
    }
}
