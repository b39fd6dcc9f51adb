// 替代件(stand-in):外部控件 MoverControl.bhMover 无法取得,这里以本项目的两栏选择控件 xMover 代替,
// 左栏为待选项(LeftItems),右栏为已选项。
namespace MoverControl
{
    public class bhMover : Zalvatro.Controls.xMover
    {
    }
}
