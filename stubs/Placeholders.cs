// TEMPORARY placeholders (see README): classes that the code names and that are declared in neither part and not written yet.
