/*
 * Empty serializable classes with no fields or behaviour.
 */
using System;

[Serializable]
public class GUITextureControl {
}

[Serializable]
public class GUILabelControl {
}

[Serializable]
public class GUIButtonControl {
}

[Serializable]
public class GUIScrollViewControl {
}
