/*
 * Declares the sort order and sort key enums nested in Sorting.
 */
using System;

public class Sorting {
    public enum Order {
        ASCENDING,
        DESCENDING
    }

    public enum Type {
        PLAYS,
        COMMENTS,
        LIKES,
        NAME,
        DATE
    }
}
