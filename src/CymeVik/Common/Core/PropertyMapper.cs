/*
 * Static front for AutoMapper. CreateMap adds maps to one shared configuration expression, and the
 * first call to any mapping or validation method builds the mapper from it. MapperConfiguration
 * reads the expression when it is built, so every CreateMap call must come before that first use.
 */
using System.Collections.Generic;
using AutoMapper;
using AutoMapper.Configuration;

namespace CymeVik.Common.Core
{
	public static class PropertyMapper
	{
		/// <summary>
		/// Maps are added at start-up; the mapper is built from them on first use.
		/// </summary>
		private static readonly MapperConfigurationExpression Configuration = new MapperConfigurationExpression();

		private static IMapper _mapper;

		private static IMapper Mapper
		{
			get { return _mapper ?? (_mapper = new MapperConfiguration(Configuration).CreateMapper()); }
		}

		public static void AssertConfigurationIsValid()
		{
			Mapper.ConfigurationProvider.AssertConfigurationIsValid();
		}

		public static IMappingExpression<TSource, TDestination> CreateMap<TSource, TDestination>()
		{
			return Configuration.CreateMap<TSource, TDestination>();
		}

		public static T2 Map<T1, T2>(T1 source, T2 destination)
		{
			return Mapper.Map(source, destination);
		}

		public static T2 Map<T1, T2>(T1 source)
		{
			return Mapper.Map<T1, T2>(source);
		}

		public static IEnumerable<TDestination> MapList<TSource, TDestination>(IEnumerable<TSource> source)
		{
			return Mapper.Map<IEnumerable<TSource>, IEnumerable<TDestination>>(source);
		}
	}
}
