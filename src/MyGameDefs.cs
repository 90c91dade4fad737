/*
 * Namespace named by a using directive in ActorStateMgr.cs; nothing in it is used.
 */
namespace MyGameDefs
{
}
