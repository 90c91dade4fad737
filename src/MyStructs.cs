/*
 * Namespace named by a using directive in GameActor.cs; nothing in it is used.
 */
namespace MyStructs
{
}
