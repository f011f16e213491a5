/*
 * Base class whose element accessors throw AccessViolationException unless a derived class
 * overrides setElement and getElement.
 */
using System;

namespace BrewerUI
{
    public class ArrayBase
    {
        public ArrayBase()
        {
        }
        internal virtual void setElement(string path, string value)
        {
            throw new System.AccessViolationException();
        }
        internal virtual string getElement(string name)
        {
            throw new System.AccessViolationException();
        }
    }
}
