/*
 * Event data carrying one IParameter, set at construction and exposed read-only.
 */
using System;

namespace DallaTix
{
    public class ParameterEventArgs : EventArgs
    {
        private IParameter _parameter;

        public ParameterEventArgs(IParameter parameter)
        {
            _parameter = parameter;
        }

        public IParameter Parameter
        {
            get { return _parameter; }
        }
    }
}
