/*
 * List of name/value Bindings with a shorthand for adding one pair.
 */
using System;
using System.Collections.Generic;

public sealed class ValueList : List<Binding>
{
    public void AddValue(String name, VariantValue value) {
        Add(new Binding(name, value));
    }


}
