namespace Arcface.VisitorPattern
{
    /// <summary>
    /// 1. 被访问着元素 opencv类摄像头的抽象
    /// </summary>
    public interface IOpenCvCameraElm
    {
        /// <summary>
        /// IVisitor overloads are chosen statically, so each element must call visit itself.
        /// </summary>
        void accept(IVisitor visitor);
    }
}
