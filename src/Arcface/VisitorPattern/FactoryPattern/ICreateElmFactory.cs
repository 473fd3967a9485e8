/*
 * Factory contract creating the plain and Jallavik camera elements, both typed as
 * IOpenCvCameraElm.
 */
namespace Arcface.VisitorPattern.FactoryPattern
{
    public interface ICreateElmFactory
    {
        IOpenCvCameraElm createCameraElmForArc();

        IOpenCvCameraElm createJallavikCameraElmForArc();
    }
}
