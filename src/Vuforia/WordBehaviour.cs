/*
 * Empty subclass; its behavior comes entirely from WordAbstractBehaviour.
 */
using UnityEngine;
namespace Vuforia {
	public class WordBehaviour : WordAbstractBehaviour {

	}
}
