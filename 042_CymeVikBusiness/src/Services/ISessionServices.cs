/*
 * Declares session lifecycle: create for a customer, user, IP address and portal; get; list;
 * delete; and two separate update methods, UpdateNew and UpdateLegacy.
 */
using System.Collections.Generic;
using CymeVik.Business.Portals;
using CymeVik.Business.Sessions;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
	public interface ISessionServices
	{
		Session Create(int customerId, int userId, string ipAddress, Portal portal);

		void Delete(int sessionId);

		Session Get(int sessionId);

		List<Session> GetList();

		void UpdateNew(Session session);

		void UpdateLegacy(Session session);
	}
}
