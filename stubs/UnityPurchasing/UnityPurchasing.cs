// Stand-in for Unity IAP: src/ only imports the UnityEngine.Purchasing and Stores namespaces and uses none of
// their types, so they are declared empty; nothing is ever purchased (billing is the publisher SDK stand-in's).
namespace UnityEngine.Purchasing
{
}

namespace Stores
{
}
