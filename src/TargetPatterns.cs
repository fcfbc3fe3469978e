/*
 * Picks one of a fixed set of six-slot target patterns at random, one slot per registered drop
 * target. In every pattern three slots hold 1, the winning wheel colour. The other three hold 2 or
 * 3, which the boss maps to the first and second remaining non-winning quarter offsets, and each
 * pattern uses both 2 and 3.
 */
using UnityEngine;

public class TargetPatterns {
	public TargetPatterns () {}
	
	public static int[] GetTargetPattern () {
		// The int overload of Random.Range excludes its maximum, so pattern runs from 0 to 107
		// inclusive; 107 falls through to the return after the switch.
		int pattern = Random.Range(0, 108);
		
		switch (pattern) {
		// Cases run in blocks of six that share where the three 1s sit, here slots 0, 1 and 3.
		// Within a block the remaining slots take 2,2,3 then 2,3,2, 3,2,2, 3,2,3, 3,3,2 and 2,3,3.
		case 0:
			return new int[]{1,1,2,1,2,3};
		case 1:
			return new int[]{1,1,2,1,3,2};
		case 2:
			return new int[]{1,1,3,1,2,2};
		case 3:
			return new int[]{1,1,3,1,2,3};
		case 4:
			return new int[]{1,1,3,1,3,2};
		case 5:
			return new int[]{1,1,2,1,3,3};
		case 6:
			return new int[]{1,1,2,2,1,3};
		case 7:
			return new int[]{1,1,2,3,1,2};
		case 8:
			return new int[]{1,1,3,2,1,2};
		case 9:
			return new int[]{1,1,3,2,1,3};
		case 10:
			return new int[]{1,1,3,3,1,2};
		case 11:
			return new int[]{1,1,2,3,1,3};
		case 12:
			return new int[]{1,1,2,2,3,1};
		case 13:
			return new int[]{1,1,2,3,2,1};
		case 14:
			return new int[]{1,1,3,2,2,1};
		case 15:
			return new int[]{1,1,3,2,3,1};
		case 16:
			return new int[]{1,1,3,3,2,1};
		case 17:
			return new int[]{1,1,2,3,3,1};
		case 18:
			return new int[]{1,2,1,1,2,3};
		case 19:
			return new int[]{1,2,1,1,3,2};
		case 20:
			return new int[]{1,3,1,1,2,2};
		case 21:
			return new int[]{1,3,1,1,2,3};
		case 22:
			return new int[]{1,3,1,1,3,2};
		case 23:
			return new int[]{1,2,1,1,3,3};
		case 24:
			return new int[]{1,2,1,2,1,3};
		case 25:
			return new int[]{1,2,1,3,1,2};
		case 26:
			return new int[]{1,3,1,2,1,2};
		case 27:
			return new int[]{1,3,1,2,1,3};
		case 28:
			return new int[]{1,3,1,3,1,2};
		case 29:
			return new int[]{1,2,1,3,1,3};
		case 30:
			return new int[]{1,2,1,2,3,1};
		case 31:
			return new int[]{1,2,1,3,2,1};
		case 32:
			return new int[]{1,3,1,2,2,1};
		case 33:
			return new int[]{1,3,1,2,3,1};			
		case 34:
			return new int[]{1,3,1,3,2,1};
		case 35:
			return new int[]{1,2,1,3,3,1};
		// Cases 36 to 53 return the same arrays as cases 18 to 35, so those eighteen patterns are
		// drawn twice as often as the others.
		case 36:
			return new int[]{1,2,1,1,2,3};
		case 37:
			return new int[]{1,2,1,1,3,2};
		case 38:
			return new int[]{1,3,1,1,2,2};
		case 39:
			return new int[]{1,3,1,1,2,3};
		case 40:
			return new int[]{1,3,1,1,3,2};
		case 41:
			return new int[]{1,2,1,1,3,3};
		case 42:
			return new int[]{1,2,1,2,1,3};
		case 43:
			return new int[]{1,2,1,3,1,2};
		case 44:
			return new int[]{1,3,1,2,1,2};
		case 45:
			return new int[]{1,3,1,2,1,3};
		case 46:
			return new int[]{1,3,1,3,1,2};
		case 47:
			return new int[]{1,2,1,3,1,3};
		case 48:
			return new int[]{1,2,1,2,3,1};
		case 49:
			return new int[]{1,2,1,3,2,1};
		case 50:
			return new int[]{1,3,1,2,2,1};
		case 51:
			return new int[]{1,3,1,2,3,1};
		case 52:
			return new int[]{1,3,1,3,2,1};
		case 53:
			return new int[]{1,2,1,3,3,1};
		// Cases 54 to 71 keep slot 0 at 1 and move the other two 1s to slots 3 and 4, then 3 and
		// 5, then 4 and 5.
		case 54:
			return new int[]{1,2,2,1,1,3};
		case 55:
			return new int[]{1,2,3,1,1,2};
		case 56:
			return new int[]{1,3,2,1,1,2};
		case 57:
			return new int[]{1,3,2,1,1,3};
		case 58:
			return new int[]{1,3,3,1,1,2};
		case 59:
			return new int[]{1,2,3,1,1,3};
		case 60:
			return new int[]{1,2,2,1,3,1};
		case 61:
			return new int[]{1,2,3,1,2,1};
		case 62:
			return new int[]{1,3,2,1,2,1};
		case 63:
			return new int[]{1,3,2,1,3,1};
		case 64:
			return new int[]{1,3,3,1,2,1};
		case 65:
			return new int[]{1,2,3,1,3,1};
		case 66:
			return new int[]{1,2,2,3,1,1};
		case 67:
			return new int[]{1,2,3,2,1,1};
		case 68:
			return new int[]{1,3,2,2,1,1};
		case 69:
			return new int[]{1,3,2,3,1,1};
		case 70:
			return new int[]{1,3,3,2,1,1};
		case 71:
			return new int[]{1,2,3,3,1,1};
		// From case 72 on, slot 0 holds 2 or 3, so target 0 shows a wrong colour; in every earlier
		// case slot 0 is 1.
		case 72:
			return new int[]{2,1,1,2,1,3};
		case 73:
			return new int[]{2,1,1,3,1,2};
		case 74:
			return new int[]{3,1,1,2,1,2};
		case 75:
			return new int[]{3,1,1,2,1,3};
		case 76:
			return new int[]{3,1,1,3,1,2};
		case 77:
			return new int[]{2,1,1,3,1,3};
		case 78:
			return new int[]{2,1,1,2,3,1};
		case 79:
			return new int[]{2,1,1,3,2,1};
		case 80:
			return new int[]{3,1,1,2,2,1};
		case 81:
			return new int[]{3,1,1,2,3,1};
		case 82:
			return new int[]{3,1,1,3,2,1};
		case 83:
			return new int[]{2,1,1,3,3,1};
		case 84:
			return new int[]{2,1,2,1,1,3};
		case 85:
			return new int[]{2,1,3,1,1,2};
		case 86:
			return new int[]{3,1,2,1,1,2};
		case 87:
			return new int[]{3,1,2,1,1,3};
		case 88:
			return new int[]{3,1,3,1,1,2};
		case 89:
			return new int[]{2,1,3,1,1,3};
		case 90:
			return new int[]{2,1,2,1,3,1};
		case 91:
			return new int[]{2,1,3,1,2,1};
		case 92:
			return new int[]{3,1,2,1,2,1};
		case 93:
			return new int[]{3,1,2,1,3,1};
		case 94:
			return new int[]{3,1,3,1,2,1};
		case 95:
			return new int[]{2,1,3,1,3,1};
		case 96:
			return new int[]{2,1,2,3,1,1};
		case 97:
			return new int[]{2,1,3,2,1,1};
		case 98:
			return new int[]{3,1,2,2,1,1};
		case 99:
			return new int[]{3,1,2,3,1,1};
		case 100:
			return new int[]{3,1,3,2,1,1};
		case 101:
			return new int[]{2,1,3,3,1,1};
		case 102:
			return new int[]{2,2,1,3,1,1};
		case 103:
			return new int[]{2,3,1,2,1,1};
		case 104:
			return new int[]{3,2,1,2,1,1};
		case 105:
			return new int[]{3,2,1,3,1,1};
		case 106:
			return new int[]{3,3,1,2,1,1};
		case 107:
			break;
		}
		
		// Reached only by case 107. It completes the 2,3,3 entry of the last block, where the 1s
		// sit in slots 2, 4 and 5.
		return new int[]{2,3,1,3,1,1};
	}
}
