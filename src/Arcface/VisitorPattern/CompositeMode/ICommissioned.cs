/*
 * Disposable contract whose combination returns another ICommissioned, so calls chain before
 * accept yields a camera element.
 */
using System;

using Arcface.VisitorPattern;

namespace Arcface.VisitorPattern.CompositeMode
{
    public interface ICommissioned <T>: IDisposable
    {
        ICommissioned<T> combination(T t);
        IOpenCvCameraElm accept();
    }


}
