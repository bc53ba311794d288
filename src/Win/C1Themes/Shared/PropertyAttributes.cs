/*
 * Groups the styling enums for several controls under one namespace, each carrying the same two
 * attributes that keep its type and member names as written. Some are byte-backed to keep stored
 * values small, and several start at a NotSet or None member with value zero, so a
 * default-initialized field reads as unset rather than as a real style. Values are given
 * explicitly, so their numbers stay fixed even if members are reordered.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Win.C1Themes.Shared
{
    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Alignment : byte
    {
        NotSet = 0,
        Near = 1,
        Far = 2,
        Center = 3,
        Spread = 4
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum BackgroundGradient
    {
        None = 0,
        Automatic = 1,
        Silver = 2,
        Blue = 3,
        Gold = 4,
        Olive = 5,
        Vista = 6
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum C1GaugeBorderStyle
    {
        None = 0,
        Solid = 1,
        Dash = 2,
        Dot = 3,
        DashDot = 4,
        DashDotDot = 5
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum C1MapDashStyle
    {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum C1MapGradientStyle
    {
        None = 0,
        Horizontal = 1,
        HorizontalCenter = 2,
        Vertical = 3,
        VerticalCenter = 4,
        Diagonal = 5,
        DiagonalCenter = 6,
        DiagonalBack = 7,
        DiagonalBackCenter = 8,
        Radial = 9,
        FromCenter = 10
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Chart_AlignImageEnum
    {
        Hide = 0,
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4,
        Center = 5,
        Scale = 6,
        Stretch = 7,
        Tile = 8
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Chart_BorderStyleEnum
    {
        NotSet = 0,
        None = 1,
        Empty = 2,
        Solid = 3,
        Raised = 4,
        Inset = 5,
        RaisedBevel = 6,
        InsetBevel = 7,
        Groove = 8,
        Fillet = 9,
        Double = 10,
        Dashed = 11,
        Opaque = 12
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Chart_GradientStyleEnum
    {
        None = 0,
        Horizontal = 1,
        HorizontalCenter = 2,
        Vertical = 3,
        VerticalCenter = 4,
        Diagonal = 5,
        DiagonalCenter = 6,
        DiagonalBack = 7,
        DiagonalBackCenter = 8,
        Radial = 9,
        FromCenter = 10
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Chart_RotationEnum
    {
        Rotate0 = 0,
        Rotate90 = 1,
        Rotate180 = 2,
        Rotate270 = 3
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum CheckBoxStyleEnum
    {
        System = 0,
        Office2007Black = 1,
        Office2007Blue = 2,
        Office2007Silver = 3,
        Office2010Black = 4,
        Office2010Blue = 5,
        Office2010Silver = 6,
        Office2013 = 7,
        Windows10 = 8
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Dock_SizeMode
    {
        Normal = 0,
        Fit = 1,
        FillToEnd = 2
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Flex_BorderDirEnum : byte
    {
        Both = 0,
        Horizontal = 1,
        Vertical = 2
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Flex_BorderStyleEnum : byte
    {
        None = 0,
        Flat = 1,
        Double = 2,
        Raised = 3,
        Inset = 4,
        Groove = 5,
        Fillet = 6,
        Dotted = 7
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Flex_DisplayEnum : byte
    {
        TextOnly = 0,
        ImageOnly = 1,
        Overlay = 2,
        Stack = 3,
        None = 4
    }

    [System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType()]
    internal enum Flex_FocusRectEnum : byte
    {
        None = 0,
        Light = 1,
        Heavy = 2,
        Solid = 3,
        Raised = 4,
        Inset = 5
    }
}
