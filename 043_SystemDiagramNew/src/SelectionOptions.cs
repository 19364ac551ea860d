/*
 * Declares three option enums; each first member is value 0, so an unset field takes it.
 */
namespace SystemDiagramNew
{
    public enum ElevationLabelLocation {OuterPipe,InnerPipe}

    public enum SelectionMothod {ByPickedElement,BySystem}

    public enum SelectionRange {All,Floor,Box}
}
