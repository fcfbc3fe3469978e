/*
 * Lets a Nullable reference be tested as a bool, true when it is non-null.
 */
using System;

public class Nullable {

    public static implicit operator bool(Nullable o) {
        return o != null;
    }
    
}
