/*
 * Converts any enum value to its underlying integer through Convert.ToInt32, as ShopScene does to
 * number the package buttons from PACKAGE1.
 */
using System;

public static class EnumExtention {
    public static int ToInt(this Enum value) {
        return Convert.ToInt32(value);
    }
}
