/*
 * Each concrete camera element has its own overload; the element's compile-time type selects which
 * visit runs.
 */
namespace Arcface.VisitorPattern
{
    /// <summary>
    /// 2. 访问者
    /// </summary>
    public interface IVisitor
    {
        void visit(OpenCvCameraElm elm);
        void visit(Arcface.VisitorPattern.CameraElm.JallavikOpenCvCameraElm elm);
    }
}
