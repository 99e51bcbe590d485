/*
 * CharacterPart is the older name of CharacterTouchPart (GameEnums.cs), the touched part of a
 * character that the animation data classes take in GetTouchData.
 */
global using CharacterPart = CharacterTouchPart;
