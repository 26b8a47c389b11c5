/*
 * Bit flags for dialogue answers, so Exit and Trade can combine; XmlEnum sets their XML names.
 */
using System;
using System.Xml.Serialization;

[Flags]
public enum AnswerType
{
    [XmlEnum("Default")]
    Default = 0,
    [XmlEnum("Exit")]
    Exit = 1 << 0,
    [XmlEnum("Trade")]
    Trade = 1 << 1
}
