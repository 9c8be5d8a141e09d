/*
 * A serializable record naming an indicator's file and class, its description, and up to three
 * float parameters.
 */
namespace GARDETOR.Financial.Reader
{
    using System;

    [Serializable]
    public struct IndicatorBuilderInfo
    {
        public string FileName;
        public string ClassName;
        public string IndicatorName;
        public string Description;
        public int ParamRange;
        public float Param1;
        public float Param2;
        public float Param3;
    }
}
