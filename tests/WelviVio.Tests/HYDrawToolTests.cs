using Autodesk.Revit.DB;
using HYDrawTool;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>020_HYDrawTool: the line styles 028/033's opening marks draw with, made and taken away again.</summary>
    public class HYDrawToolTests
    {
        [Fact]
        public void LineTypeIsMadeOnceAndDeleted()
        {
            Document doc = new Document();
            GraphicsStyle first = LineTypeTool.CreateLineType(doc, "开洞标记线", new Color(255, 0, 0), 1);
            GraphicsStyle second = LineTypeTool.CreateLineType(doc, "开洞标记线", new Color(0, 255, 0), 2);
            Assert.NotNull(first);
            Assert.NotNull(second);
            Category lines = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
            Assert.True(lines.SubCategories.Contains("开洞标记线"));
            Assert.Equal(255, lines.SubCategories.get_Item("开洞标记线").LineColor.Green);
            // Another document makes its own (it had been handed this one's, whose graphics styles it doesn't hold).
            Document other = new Document();
            Assert.Same(other, LineTypeTool.CreateLineType(other, "开洞标记线", new Color(255, 0, 0), 1).Document);

            LineTypeTool.DeleteLineType(doc, "开洞标记线");
            Assert.False(lines.SubCategories.Contains("开洞标记线"));
        }
    }
}
