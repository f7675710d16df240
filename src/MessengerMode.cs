/*
 * Two modes: listener not required (0, the default) or required (1).
 */
using System.Collections;using System;

public enum MessengerMode {
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER
}
