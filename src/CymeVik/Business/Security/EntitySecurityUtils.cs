/*
 * Grants access unless the entity kind is MySubject or MyUser; those pass only when the key's
 * SubjectId equals the caller's subject id, or its UserId equals the caller's user id.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;

namespace CymeVik.Business.Security
{
	public static class EntitySecurityUtils
	{
		public static bool HasMatchingMyPermission(EntityType entity, SignificantEntityKey significantEntityKey, int? callingSubjectId, int callingUserId)
		{
			if (entity == EntityType.MySubject || entity == EntityType.MyUser)
			{
				if ((entity == EntityType.MySubject && significantEntityKey.SubjectId == callingSubjectId) ||
				    (entity == EntityType.MyUser && significantEntityKey.UserId == callingUserId))
					return true;
			}
			else
				return true;

			return false;
		}
	}
}
